/*
 * Looks up localized strings from the assembly's Resources table, creating the ResourceManager on
 * first use, turning literal "\n" sequences into newlines, and returning a placeholder text for
 * unknown IDs.
 */
using System;
using System.Text;
using System.Resources;
using System.Reflection;

namespace Ralronix.CLR.Core
{
    internal class Core
    {
        static ResourceManager s_resources;

        // STATIC FUNCTIONS
        public static string GetLocalStr(string strID)
        {
            if (s_resources == null)
                    s_resources = new ResourceManager("Ralronix.CLR.Core.Properties.Resources", typeof(Core).Assembly);

            string strRet = s_resources.GetString(strID);

            if (strRet != null)
                strRet = strRet.Replace("\\n", "\n");

            if (strRet == null)
                return "<Missing String Table Entry>";
            else return strRet;
        }
    }
}
