/*
 * Finds the installed .NET Framework versions in the local machine registry and reports whether
 * the newest one reaches 4.5.2. Detection merges two sources. The first is the per-version keys
 * under NDP for the older releases, read by key name and their Install, SP and InstallSuccess
 * values. The second is the Release value under NDP\v4\Full, which is mapped to 4.5, 4.5.1 or
 * 4.5.2 by threshold. When a 4.5-or-later release is found, the plain v4 entries are left out so
 * they do not appear beside it. RelevantEntities then reduces everything to the single newest
 * entry, and Check compares that entry with the required version.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Elroto.Tools.SystemCheck.Misc;

namespace Elroto.Tools.SystemCheck.Model.SystemRequirements
{
    internal class DotNetSysReq : SystemRequirementBase
    {
        /// <summary>
        /// Minimum Release values, checked from the highest down: a value at or above a constant
        /// maps to that constant's version.
        /// </summary>
        private const int cDotNet452ReleaseKey = 379893;
        private const int cDotNet451ReleaseKey = 378675;
        private const int cDotNet45ReleaseKey = 378389;

        public DotNetSysReq(SCModel model, TSystemRequirementId systemRequirementId)
            : base(model, systemRequirementId)
        {
        }

        /// <summary>
        /// Drops entries whose key name could not be turned into a Version, so every detected
        /// entity has a non-null Version.
        /// </summary>
        protected override void Detect()
        {
            List<DotNetEntity> dotNetEntities = GetDotNetEntities();
            if (dotNetEntities != null && dotNetEntities.Count > 0)
            {
                foreach (var entry in dotNetEntities)
                {
                    if (entry.Version != null)
                    {
                        DetectedEntities.Add(entry);
                    }
                }
            }
        }

        /// <summary>
        /// 4.0 and earlier store versions of the .NET Framework on an "on demand" basis. Therefore you cannot see
        /// in the registry if nothing is storehoused. 
        /// </summary>
        private List<DotNetEntity> GetDotNetEntities()
        {
            var result = new List<DotNetEntity>();

            result.AddRange(GetDotNetEntitiesFromVersion1To4());
            result.AddRange(GetDotNetEntitiesFromVersion45OrLater());

            return result;
        }

        private List<DotNetEntity> GetDotNetEntitiesFromVersion1To4()
        {
            var result = new List<DotNetEntity>();

            // If the NDP key is absent, the result is an empty list rather than an exception.
            using (RegistryKey ndpRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\"))
            {
                if (ndpRegKey != null)
                {
                    foreach (string versionKeyName in ndpRegKey.GetSubKeyNames())
                    {
                        // Only subkeys named like "v2.0.50727", "v3.5" or "v4" get this far;
                        // IsVersionKeyName excludes the "v4.0" key.
                        if (IsVersionKeyName(versionKeyName))
                        {
                            using (RegistryKey versionRegistryKey = ndpRegKey.OpenSubKey(versionKeyName))
                            {
                                Version netVersion = ConvertVersionKeyNameToVersion(versionKeyName);
                                // The "v4" key holds profile subkeys, "v3.0" may need its Setup
                                // subkey, and every other version key carries its Install and SP
                                // values directly.
                                if (IsVersionKey40(versionKeyName))
                                {
                                    // skip because handled in GetDotNetEntitiesFromVersion45OrLater
                                    if (!HasDotNet45Entries())
                                        AddDotNet4Entities(result, netVersion, versionRegistryKey);
                                }
                                else
                                    if (IsVersionKey30(versionKeyName))
                                    {
                                        AddDotNet3Entities(result, netVersion, versionRegistryKey);
                                    }
                                    else
                                    {
                                        AddDotNetEntityWhenInstalled(result, netVersion, versionRegistryKey);
                                    }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Adds one entity for each subkey of the v4 key whose own Install value is positive. The
        /// subkey named "Client", in any case, is flagged as the client profile; every other
        /// subkey, such as "Full", is flagged as not.
        /// </summary>
        private void AddDotNet4Entities(List<DotNetEntity> res, Version netVersion, RegistryKey versionRegistryKey)
        {
            const string cClient = "Client";

            foreach (string clientProfileKeyName in versionRegistryKey.GetSubKeyNames())
            {
                bool isClientProfile = clientProfileKeyName.Equals(cClient, StringComparison.InvariantCultureIgnoreCase);

                using (RegistryKey clientProfileRegistryKey = versionRegistryKey.OpenSubKey(clientProfileKeyName))
                {
                    AddDotNetEntityWhenInstalled(res, netVersion, clientProfileRegistryKey, isClientProfile);
                }
            }
        }

        /// <summary>
        /// An Install value that is present, even as 0, decides on its own and the Setup subkey is
        /// not consulted. Only when Install is absent can a Setup\InstallSuccess value above 0 add
        /// an entity, and that entity has no service pack or profile.
        /// </summary>
        private void AddDotNet3Entities(List<DotNetEntity> res, Version netVersion, RegistryKey versionRegistryKey)
        {
            int? installValue = GetIntSubKeyValue(versionRegistryKey, "Install");
            if (installValue != null)
            {
                AddDotNetEntityWhenInstalled(res, netVersion, versionRegistryKey);
                return;
            }
            using (RegistryKey setupRegistryKey = versionRegistryKey.OpenSubKey("Setup"))
            {
                if (setupRegistryKey != null)
                {
                    bool isInstalled = GetInstallSuccessValue(setupRegistryKey);
                    if (isInstalled)
                    {
                        res.Add(DotNetEntity.Create(netVersion));
                    }
                }
            }
        }

        /// <summary>
        /// Adds nothing unless Install is a positive number; a missing value counts as 0.
        /// </summary>
        private void AddDotNetEntityWhenInstalled(List<DotNetEntity> dotNetEntityList, Version netVersion, RegistryKey registryKey, bool? isClientProfile = null)
        {
            bool isInstalled = GetInstallValue(registryKey);
            if (isInstalled)
            {
                int? servicePackNumber = GetServicePackValue(registryKey);
                dotNetEntityList.Add(DotNetEntity.Create(netVersion, servicePackNumber, isClientProfile));
            }
        }

        private bool GetInstallValue(RegistryKey registryKey)
        {
            return (GetIntSubKeyValue(registryKey, "Install") ?? 0) > 0;
        }

        private bool GetInstallSuccessValue(RegistryKey registryKey)
        {
            return (GetIntSubKeyValue(registryKey, "InstallSuccess") ?? 0) > 0;
        }

        /// <summary>
        /// A service pack of 0 is reported as null, so DetectionText shows "4.0" rather than "4.0
        /// SP0".
        /// </summary>
        private int? GetServicePackValue(RegistryKey registryKey)
        {
            var val = GetIntSubKeyValue(registryKey, "SP");
            if (val != null && val > 0)
                return val;
            else
                return null;
        }

        /// <summary>
        /// Reads a named value of the key itself, without opening any subkey, and returns null when
        /// the value is absent. The cast expects a DWORD value, which the registry API returns as
        /// an int.
        /// </summary>
        private int? GetIntSubKeyValue(RegistryKey registryKey, string subKey)
        {
            int? val = null;

            object objVal = registryKey.GetValue(subKey, null);
            if (objVal != null)
            {
                val = (int)objVal;
            }
            return val;
        }

        private bool IsVersionKeyName(string versionKeyName)
        {
            // Accepts names that begin with a lowercase "v", except the exact name "v4.0".
            return !String.IsNullOrEmpty(versionKeyName) && versionKeyName.StartsWith("v") &&
                versionKeyName != "v4.0";
        }

        private bool IsVersionKey40(string versionKeyName)
        {
            return !String.IsNullOrEmpty(versionKeyName) &&
                versionKeyName == "v4";
        }

        private bool IsVersionKey30(string versionKeyName)
        {
            return !String.IsNullOrEmpty(versionKeyName) &&
                versionKeyName == "v3.0";
        }

        /// <summary>
        /// Drops the leading "v" and appends ".0" when no dot remains, so "v4" becomes "4.0" and
        /// "v3.5" stays "3.5" before VersionHelper parses it. Any name without a leading "v" gives
        /// null.
        /// </summary>
        private Version ConvertVersionKeyNameToVersion(String versionKeyName)
        {
            Version version = null;
            if (!String.IsNullOrEmpty(versionKeyName) && versionKeyName.StartsWith("v"))
            {
                string versionValue = versionKeyName.Substring(1); // cut the "v"
                if (versionValue.Length > 0 && !versionValue.Contains("."))
                    versionValue = versionValue + ".0";

                version = VersionHelper.GetVersionFromString(versionValue);
            }
            return version;
        }

        /// <summary>
        ///  For 4.5, 4.5.1 and 4.5.2.
        /// NOTE: Additional registry entries for 4.5.1 and the 4.5.2 default installation were added in 4.6.
        /// </summary>
        private List<DotNetEntity> GetDotNetEntitiesFromVersion45OrLater()
        {
            var result = new List<DotNetEntity>();

            using (RegistryKey ndpRegKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full"))
            {
                if (ndpRegKey != null)
                {
                    // If Release is absent, Convert.ToInt32 turns null into 0, which is below
                    // every threshold, so no entity is added.
                    int releaseKey = Convert.ToInt32(ndpRegKey.GetValue("Release"));
                    Version netVersion = GetDotNetVersionFromReleaseKey(releaseKey);
                    if (netVersion != null)
                    {
                        result.Add(DotNetEntity.Create(netVersion));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the registry again on every call. It is true when Release maps to 4.5 or later.
        /// </summary>
        private bool HasDotNet45Entries()
        {
            return GetDotNetEntitiesFromVersion45OrLater().Count > 0;
        }

        /// <summary>
        /// For example, 378675 and 379000 both give 4.5.1, 379893 and above give 4.5.2, and
        /// anything below 378389 gives null.
        /// </summary>
        private Version GetDotNetVersionFromReleaseKey(int releaseKey)
        {
            Version version = null;
            if (releaseKey >= cDotNet452ReleaseKey)
                version = new Version(4, 5, 2);
            else
                if (releaseKey >= cDotNet451ReleaseKey)
                    version = new Version(4, 5, 1);
                else
                    if (releaseKey >= cDotNet45ReleaseKey)
                        version = new Version(4, 5);

            return version;
        }

        /// <summary>
        /// Every Release at or above the 4.5.2 threshold is mapped to exactly 4.5.2, so later
        /// releases also meet this requirement.
        /// </summary>
        private static readonly Version cRequiredDotNetVersion = new Version(4, 5, 2);

        /// <summary>
        /// Only the single newest entity is relevant, so the result is OK exactly when its version
        /// is at least 4.5.2. With nothing detected, the result stays Warning.
        /// </summary>
        protected override TStatus Check()
        {
            TStatus state = TStatus.Warning;
            foreach (DotNetEntity dne in RelevantEntities)
            {
                if (dne.Version >= cRequiredDotNetVersion)
                {
                    state = TStatus.OK;
                    break;
                }
            }
            return state;
        }

        /// <summary>
        /// Keeps the single entity with the highest Version. An equal version replaces the current
        /// pick only when both profiles are known and the newcomer is full. For example, 4.0 Client
        /// followed by 4.0 Full selects Full, while Full followed by Client keeps Full. The list
        /// holds at most one element.
        /// </summary>
        public override List<TypedEntity> RelevantEntities
        {
            get
            {
                List<TypedEntity> res = new List<TypedEntity>();
                DotNetEntity dotNetResultEntry = null;
                foreach (DotNetEntity dne in DetectedEntities)
                {
                    if (dne.Version != null)
                    {
                        if (dotNetResultEntry != null)
                        {
                            if (dne.Version > dotNetResultEntry.Version)
                            {
                                dotNetResultEntry = dne;
                            }
                            else
                            {
                                if (dne.Version == dotNetResultEntry.Version)
                                {
                                    if (dne.IsClientProfile != null && dotNetResultEntry.IsClientProfile != null)
                                    {
                                        // prefer full profile over client profile
                                        if (!dne.IsClientProfile.Value)
                                        {
                                            dotNetResultEntry = dne;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            dotNetResultEntry = dne;
                        }
                    }
                }
                if (dotNetResultEntry != null)
                {
                    res.Add(dotNetResultEntry);
                }
                return res;
            }
        }
    }
}
