// Stand-in (small working replacement) for the SmartFox client API: texts of the server's error codes.
using System.Collections.Generic;

namespace Sfs2X.Util
{
    public static class SFSErrorCodes
    {
        private static readonly Dictionary<int, string> messages = new Dictionary<int, string>();

        public static void SetErrorMessage(int code, string message)
        {
            messages[code] = message;
        }

        public static string GetErrorMessage(int code)
        {
            string message;
            messages.TryGetValue(code, out message);
            return message;
        }
    }
}
