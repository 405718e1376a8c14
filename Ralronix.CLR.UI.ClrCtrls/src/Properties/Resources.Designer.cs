using System.Drawing;
using System.Globalization;
using System.IO;
using System.Resources;

namespace Ralronix.CLR.UI.ClrCtrls.Properties
{
    /// <summary>
    /// The library's resources (Resources.resx): the dialogs' strings, read through
    /// ClrUI.GetLocalStr, and the self test's pass and fail images.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("Ralronix.CLR.UI.ClrCtrls.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static Bitmap PassedIcon
        {
            get { return GetBitmap("PassedIcon"); }
        }

        internal static Bitmap FailedIcon
        {
            get { return GetBitmap("FailedIcon"); }
        }

        // The images are kept as PNG bytes.
        private static Bitmap GetBitmap(string name)
        {
            byte[] png = (byte[])ResourceManager.GetObject(name, resourceCulture);
            return new Bitmap(new MemoryStream(png));
        }
    }
}
