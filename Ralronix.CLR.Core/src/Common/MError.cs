using System;
using System.Text;

namespace Ralronix.CLR.Common
{
    /// <summary>
    /// Error of a failed action, with the names and values that describe it.
    /// </summary>
    public class MError : Exception
    {
        public MError(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Throws an MError for the action; namesAndValues are name, value pairs, e.g.
        /// ("GetFile", "errMsg", "550 No such file", "remoteFile", "/a.txt") gives
        /// "GetFile failed: errMsg=550 No such file, remoteFile=/a.txt".
        /// </summary>
        public static void Throw(string action, params string[] namesAndValues)
        {
            StringBuilder sb = new StringBuilder(action + " failed");
            for (int i = 0; i + 1 < namesAndValues.Length; i += 2)
                sb.Append(i == 0 ? ": " : ", ").Append(namesAndValues[i]).Append('=').Append(namesAndValues[i + 1]);
            throw new MError(sb.ToString());
        }
    }

    /// <summary>
    /// Thrown when the user cancels a running operation.
    /// </summary>
    public class MUserCancelledException : Exception
    {
        public MUserCancelledException()
            : base("Cancelled by the user.")
        {
        }
    }
}
