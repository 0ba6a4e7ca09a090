/*
 * Locates the executable registered for the NOAHlinkdrv.NOAHlink COM class and checks its file
 * version against a minimum. The lookup goes from the ProgID key to its CLSID and then to that
 * CLSID's LocalServer32 path, whose version info becomes a NOAHLinkEntity. If any step yields
 * nothing, no entity is added. IsFullfilled compares the version, Check turns the result into OK
 * or Warning, and IsOk always returns true.
 */
using System;
using System.Globalization;
using Microsoft.Win32;
using Elroto.Tools.SystemCheck.Misc;
using Elroto.Tools.SystemCheck.Query.Registry;

namespace Elroto.Tools.SystemCheck.Model.SystemRequirements
{
    public class NOAHLinkSysReq : SystemRequirementBase
    {
        /// <summary>
        /// Together these form the minimum file version 1.56.5.
        /// </summary>
        private const int REQ_PROPERTY_VERSION_MAJOR = 1;
        private const int REQ_PROPERTY_VERSION_MINOR = 56;
        private const int REQ_PROPERTY_VERSION_BUILD = 5;

        public NOAHLinkSysReq(SCModel model, TSystemRequirementId systemRequirementId) : base(model, systemRequirementId)
        {
        }

        protected override void Detect()
        {
            SCFileVersionInfo noahLinkFileVersion = GetNoahLinkFileVersion();
            if (noahLinkFileVersion != null)
            {
                var noahLinkEntity = new NOAHLinkEntity { NOAHLinkFileVersion = noahLinkFileVersion };
                DetectedEntities.Add(noahLinkEntity);
            }
        }

        private SCFileVersionInfo GetNoahLinkFileVersion()
        {
            var registryQueryProvider = new RegistryQueryProvider();
            var clsidKeyValue = registryQueryProvider.GetAttributeValue(RegistryHive.ClassesRoot,
                                                                        @"NOAHlinkdrv.NOAHlink\CLSID", string.Empty) as string;

            if (string.IsNullOrEmpty(clsidKeyValue))
            {
                return null;
            }

            var file = registryQueryProvider.GetAttributeValue(RegistryHive.ClassesRoot,
                                                               string.Format(CultureInfo.InvariantCulture,
                                                                             @"CLSID\{0}\LocalServer32", clsidKeyValue),
                                                               string.Empty) as string;

            if (string.IsNullOrEmpty(file))
            {
                return null;
            }

            // Removes the quotes around the registered path so it can be opened as a file name;
            // for example "C:\dir\x.exe" in quotes becomes C:\dir\x.exe.
            file = file.Replace("\"", string.Empty).Trim();
            return SCFileVersionInfo.GetFileVersionInfo(file);
        }

        /// <summary>
        /// A missing or too-old version gives Warning, never Error.
        /// </summary>
        protected override TStatus Check()
        {
            var result = TStatus.Warning;

            if (IsFullfilled)
            {
                result = TStatus.OK;
            }

            return result;
        }

        public override bool IsOk
        {
            get { return true; }
        }

        public bool IsFullfilled
        {
            get
            {
                bool retVal = false;

                if (RelevantEntities.Count > 0)
                {
                    var entity = ((NOAHLinkEntity) RelevantEntities[0]);
                    if (entity.NOAHLinkFileVersion != null)
                    {
                        Version version = entity.NOAHLinkFileVersion.FileVersion;

                        if ((version != null) &&
                            (version >= new Version(REQ_PROPERTY_VERSION_MAJOR,
                                                    REQ_PROPERTY_VERSION_MINOR,
                                                    REQ_PROPERTY_VERSION_BUILD)))
                        {
                            retVal = true;
                        }
                    }
                }
                return retVal;
            }
        }
    }
}
