/*
 * Determines the installed NOAH version and checks it against 3.7. Detect first tries the version
 * 4 registry entries. If they are absent or the version string yields nothing, it starts an STA
 * thread that queries a COM version object. That thread builds a Version from the two server words
 * and also keeps the raw client and server words. Each path adds at most one NOAHEntity, and Check
 * compares the first relevant entity's version. Errors on the COM path are stored through
 * AddErrorInfo instead of being thrown.
 */
using System;
using System.Threading;
using Interop.NoahVersion;
using Microsoft.Win32;
using Elroto.Tools.SystemCheck.Misc;
using Elroto.Tools.SystemCheck.Query.Registry;

namespace Elroto.Tools.SystemCheck.Model.SystemRequirements
{
    /// <summary>
    /// Entities built from the registry path carry only Version; the four raw fields stay null.
    /// </summary>
    public class NOAHEntity : TypedEntity
    {
        public Version Version { get; set; }
        public int? RawMSServer { get; set; }
        public int? RawLSServer { get; set; }
        public int? RawMSClient { get; set; }
        public int? RawLSClient { get; set; }

        public override string DetectionText
        {
            get
            {
                string retVal = string.Empty;
                if (Version != null)
                {
                    retVal = Version.ToString(2);
                }
                return retVal;
            }
        }

        public override string ExportText
        {
            get
            {
                var nameValueListFormatter = new NameValueListFormatter();
                nameValueListFormatter.AddAttribute("Version", Version);
                nameValueListFormatter.AddAttribute("RawLSServer", RawLSServer);
                nameValueListFormatter.AddAttribute("RawMSServer", RawMSServer);
                nameValueListFormatter.AddAttribute("RawLSClient", RawLSClient);
                nameValueListFormatter.AddAttribute("RawMSClient", RawMSClient);

                return nameValueListFormatter.GetAsPrettyText();
            }
        }
    }

    public class NOAHSysReq : SystemRequirementBase
    {
        private const int REQ_VERSION_MAJOR = 3;
        private const int REQ_VERSION_MINOR = 7;

        public NOAHSysReq(SCModel model, TSystemRequirementId systemRequirementId)
            : base(model, systemRequirementId)
        {
            // Created once per instance and shared by both registry reads.
            RegistryQueryProvider = new RegistryQueryProvider();
        }

        private RegistryQueryProvider RegistryQueryProvider { get; set; }

        /// <summary>
        /// Runs on the thread started by Detect. Every SystemException is caught and stored as
        /// error info, including a failure to create the COM object, and in that case no entity is
        /// added.
        /// </summary>
        protected void QueryNoahVersionThread()
        {
            try
            {
                IVersion version = new VersionClass();

                int msServer = 0;
                int lsServer = 0;
                version.GetNoahServerVersionMS(ref msServer);
                version.GetNoahServerVersionLS(ref lsServer);

                int msClient = 0;
                int lsClient = 0;
                version.GetNoahClientVersionMS(ref msClient);
                version.GetNoahClientVersionLS(ref lsClient);

                // Each 32-bit word packs two 16-bit parts, high half first: msServer 0x00030007
                // gives 3.7.
                var major = (short)(msServer >> 16);
                // Each cast keeps the low 16 bits as a signed short, so a part above 0x7FFF turns
                // negative. The Version constructor then throws, and the catch below records it.
                var minor = (short)msServer;
                var build = (short)(lsServer >> 16);
                var revision = (short)lsServer;

                var noahEntity = new NOAHEntity
                                     {
                                         Version = new Version(major, minor, build, revision),
                                         RawLSServer = lsServer,
                                         RawMSServer = msServer,
                                         RawLSClient = lsClient,
                                         RawMSClient = msClient,
                                     };

                DetectedEntities.Add(noahEntity);
            }
            catch (SystemException sysEx)
            {
                AddErrorInfo(sysEx);
            }
        }

        protected override void Detect()
        {
            NOAHEntity noahEntity = GetNoahVersion4IfInstalled();
            if (noahEntity != null)
            {
                DetectedEntities.Add(noahEntity);
            }
            else
            {
                // The COM version object is created on a single-threaded apartment thread. Join
                // blocks until the query ends, so DetectedEntities is complete when Detect
                // returns.
                var t = new Thread(QueryNoahVersionThread);
                t.SetApartmentState(ApartmentState.STA);
                t.Start();
                t.Join();
            }
        }

        /// <summary>
        /// Returns null unless Installed is positive and the Version string gives a Version; a null
        /// result sends Detect to the COM query.
        /// </summary>
        private NOAHEntity GetNoahVersion4IfInstalled()
        {
            NOAHEntity noahEntity = null;
            bool installedValue = GetNoah4InstalledValueFromRegistry();
            if (installedValue)
            {
                Version version4 = GetInstalledNoah4VersionFromRegistry();
                if (version4 != null)
                {
                    noahEntity = new NOAHEntity { Version = version4 };
                }
            }

            return noahEntity;
        }

        private bool GetNoah4InstalledValueFromRegistry()
        {
            // A missing value counts as 0, so only a stored integer above zero means installed.
            return RegistryQueryProvider.GetIntAttributeValue(RegistryHive.LocalMachine,
                                                              @"SOFTWARE\HIMSA\Installationinfo\Noah\v4\", "Installed").
                                       GetValueOrDefault(0) > 0;
        }

        private Version GetInstalledNoah4VersionFromRegistry()
        {
            Version retVal = null;
            string versionString = RegistryQueryProvider.GetAttributeValue(RegistryHive.LocalMachine,
                                                                           @"SOFTWARE\HIMSA\Installationinfo\Noah\v4\",
                                                                           "Version") as string;
            if (!string.IsNullOrEmpty(versionString))
            {
                retVal = VersionHelper.GetVersionFromString(versionString);
            }

            return retVal;
        }

        protected override TStatus Check()
        {
            TStatus retVal = TStatus.Warning;
            if (RelevantEntities.Count > 0)
            {
                var entity = ((NOAHEntity)RelevantEntities[0]);
                if (entity.Version >= new Version(REQ_VERSION_MAJOR, REQ_VERSION_MINOR))
                {
                    retVal = TStatus.OK;
                }
                else
                {
                    retVal = TStatus.Error;
                }
            }

            return retVal;
        }
    }
}
