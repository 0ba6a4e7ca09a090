using System;
using System.Linq;

namespace Elroto.Tools.SystemCheck.Misc {
    public static class VersionHelper {
        /// <summary>
        /// Tries to extract the version info from "1.0.0", "1.0.0.0" or "1.0.0.0.0"
        /// On error returns null
        /// </summary>
        /// <param name="verStr"></param>
        /// <returns></returns>
        public static Version GetVersionFromString(string verStr) {
            Version ver = null;
            try {
                // System.Version needs two to four parts, so "1.0.0.0.0", null and non-numeric
                // text all give null here.
                ver = new Version(verStr);
            }
            catch (Exception) {
                ver = null;
            }

            return ver;
        }

        /// <summary>
        /// Returns a string which displays the version with two digits precision per default.
        /// </summary>
        /// <param name="verStr"></param>
        /// <returns></returns>
        public static string PrettyPrintVersion(string verStr) {
            // Strings that are not parseable versions are returned unchanged, so "1.2 beta" stays
            // "1.2 beta".
            string ret = verStr;
            Version ver = GetVersionFromString(verStr);
            if (ver != null) {
                // Keeps only major and minor, so "4.7.2046.0" becomes "4.7".
                ret = ver.ToString(2);
            }

            return ret;
        }
    }
}
