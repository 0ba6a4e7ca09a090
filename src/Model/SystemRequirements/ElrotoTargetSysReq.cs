/*
 * Determines the installed target software version and whether it reaches either of two minimum
 * versions. Detect reads the install directory from a registry value under HKLM, preferring
 * LastUsedInstallDirCust and falling back to LastUsedInstallDir. It then loads
 * Config\appVersion.xml from that directory and builds a Version from its appSettings attributes.
 * The entity is added even when no version was found. IsFullfilled, HasICube and HasICube2 compare
 * its version with the thresholds, and Check maps the outcome to OK or Warning. HIPROSysReq reads
 * IsFullfilled, so this requirement has to be detected before that one.
 */
using System;
using System.IO;
using System.Xml;
using Elroto.Tools.SystemCheck.Misc;
using Elroto.Tools.SystemCheck.Query.Registry;

namespace Elroto.Tools.SystemCheck.Model.SystemRequirements
{
    public class ElrotoTargetSysReq : SystemRequirementBase
    {
        // with HiPro (NOAHlink 2+NOAH 4.3)
        private readonly Version REQ_MINVERSION_ICUBE = new Version(1, 0);
        // with NOAHlink 2 (NOAH 4.6)
        private readonly Version REQ_MINVERSION_ICUBE2 = new Version(4, 0);

        // installation
        // HKEY_LOCAL_MACHINE\SOFTWARE\Elroto\Elroto Target\Install
        // Name: LastUsedInstallDir
        // Type: REG_SZ
        private const string cInstall = @"SOFTWARE\Elroto\Elroto Target\Install";
        private const string cInstallAttr = "LastUsedInstallDirCust";
        private const string cInstallAttrFallback = "LastUsedInstallDir";

        public ElrotoTargetSysReq(SCModel model, TSystemRequirementId systemRequirementId)
            : base(model, systemRequirementId)
        {
            // The provider has to exist before Detect runs, because GetInstallDir uses it.
            RegistryQueryProvider = new RegistryQueryProvider();
        }

        private RegistryQueryProvider RegistryQueryProvider { get; set; }

        #region implementation

        protected override void Detect()
        {
            // GetElrotoTargetEntity never returns null, so an entity with a null version is still
            // added.
            ElrotoTargetEntity elrotoTargetEntity = GetElrotoTargetEntity();
            if (elrotoTargetEntity != null)
            {
                DetectedEntities.Add(elrotoTargetEntity);
            }
        }

        private ElrotoTargetEntity GetElrotoTargetEntity()
        {
            string installDir = GetInstallDir(cInstallAttr);
            if (String.IsNullOrEmpty(installDir))
            {
                // An empty string in the first value also triggers the fallback.
                installDir = GetInstallDir(cInstallAttrFallback); 
            }
            Version elrotoTargetVersion = GetVersionFromConfigFile(installDir);

            return ElrotoTargetEntity.Create(elrotoTargetVersion);
        }

        private string GetInstallDir(String registryAttribute)
        {
            // A value that is not a string becomes null through the as cast.
            string installDir = RegistryQueryProvider.GetAttributeValue(Microsoft.Win32.RegistryHive.LocalMachine, cInstall, registryAttribute) as string;

            return installDir;
        }

        private Version GetVersionFromConfigFile(String installDir)
        {
            Version version = null;

            // Without an install directory, the version stays null and no file is read.
            if (!String.IsNullOrEmpty(installDir))
            {
                var configDir = Path.Combine(installDir, "Config");
                var pathAppVersionXML = Path.Combine(configDir, "appVersion.xml");
                
                var xmlDoc = new XmlDocument();
                // Setting the resolver to null keeps Load from fetching external DTDs or entities
                // that the file references.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(pathAppVersionXML);
                var rootNode = xmlDoc.DocumentElement; // configuration
                // The XPath is absolute, so the file needs a configuration root with an
                // appSettings child; otherwise the version stays null.
                var appSettings = rootNode.SelectSingleNode("/configuration/appSettings");
                if (appSettings != null)
                {
                    var appVersionAttribute = appSettings.Attributes["appVersion"];
                    var appBuildNumberAttribute = appSettings.Attributes["appBuildNumber"];
                    
                    if (appVersionAttribute != null)
                    {
                        string versionString = appVersionAttribute.Value;

                        // try to append the 4th block:
                        if (appBuildNumberAttribute != null)
                        {
                            versionString = String.Format("{0}.{1}", appVersionAttribute.Value, appBuildNumberAttribute.Value);
                        }

                        version = VersionHelper.GetVersionFromString(versionString);
                    }
                }
            }
            return version;
        }

        protected override TStatus Check()
        {
            TStatus state = TStatus.Warning;

            if (IsFullfilled)
                state = TStatus.OK;

            return state;
        }

        #endregion

        /// <summary>
        /// Is HiPro or NOAH++
        /// </summary>
        public bool IsFullfilled
        {
            get
            {
                // The second threshold (4.0) is above the first (1.0), so HasICube2 implies
                // HasICube. This property is therefore true whenever the version is at least 1.0.
                return HasICube || HasICube2;
            }
        }

        /// <summary>
        /// ICube is hard coded in HiPro/NOAHlink firmwave hex data and cannot be updated 
        /// from remote.
        /// </summary>
        public bool HasICube
        {
            get
            {
                return IsMinFileVersion(REQ_MINVERSION_ICUBE);
            }
        }

        /// <summary>
        /// ICube 2 is firmware data (ihx2 file), can be updated from remote.
        /// </summary>
        public bool HasICube2
        {
            get
            {
                return IsMinFileVersion(REQ_MINVERSION_ICUBE2);
            }
        }

        private bool IsMinFileVersion(Version fileVersion)
        {
            // Uses only the first relevant entity; an empty list or a null version gives false.
            // For example, version 1.2 passes the 1.0 threshold but not 4.0, and version 4.6
            // passes both.
            bool val = false;
            if (RelevantEntities.Count > 0)
            {
                // relevant and detected entity list is for this requirement identical
                ElrotoTargetEntity elrotoTargetEntity = (ElrotoTargetEntity)RelevantEntities[0];
                Version targetFileVersion = elrotoTargetEntity.ElrotoTargetVersion;
                if (targetFileVersion != null)
                {
                    if (targetFileVersion >= fileVersion)
                    {
                        val = true;
                    }
                }
            }
            return val;
        }
    }
}
