/*
 * STAND-IN for Noah's COM version object (the Interop.NoahVersion interop assembly), compiled only
 * off Windows, where there is no COM. VersionClass reads the installed versions from the
 * environment variables NOAH_SERVER_VERSION and NOAH_CLIENT_VERSION ("major.minor.build.revision")
 * and packs each the way the COM object does: the MS word holds major << 16 | minor, the LS word
 * build << 16 | revision. With no server version set, creating it fails with "Class not
 * registered", as when Noah isn't installed.
 */
using System;
using System.Runtime.InteropServices;

namespace Interop.NoahVersion
{
    public interface IVersion
    {
        void GetNoahServerVersionMS(ref int ms);
        void GetNoahServerVersionLS(ref int ls);
        void GetNoahClientVersionMS(ref int ms);
        void GetNoahClientVersionLS(ref int ls);
    }

    public class VersionClass : IVersion
    {
        private const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

        private readonly Version _serverVersion;
        private readonly Version _clientVersion;

        public VersionClass()
        {
            string serverVersion = Environment.GetEnvironmentVariable("NOAH_SERVER_VERSION");
            if (string.IsNullOrEmpty(serverVersion))
            {
                throw new COMException("Class not registered", REGDB_E_CLASSNOTREG);
            }

            _serverVersion = new Version(serverVersion);
            string clientVersion = Environment.GetEnvironmentVariable("NOAH_CLIENT_VERSION");
            _clientVersion = string.IsNullOrEmpty(clientVersion) ? new Version(0, 0, 0, 0) : new Version(clientVersion);
        }

        public void GetNoahServerVersionMS(ref int ms)
        {
            ms = MostSignificantWord(_serverVersion);
        }

        public void GetNoahServerVersionLS(ref int ls)
        {
            ls = LeastSignificantWord(_serverVersion);
        }

        public void GetNoahClientVersionMS(ref int ms)
        {
            ms = MostSignificantWord(_clientVersion);
        }

        public void GetNoahClientVersionLS(ref int ls)
        {
            ls = LeastSignificantWord(_clientVersion);
        }

        private static int MostSignificantWord(Version version)
        {
            return (version.Major << 16) | version.Minor;
        }

        private static int LeastSignificantWord(Version version)
        {
            return (Math.Max(version.Build, 0) << 16) | Math.Max(version.Revision, 0);
        }
    }
}
