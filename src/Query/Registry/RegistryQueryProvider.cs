using System;
using Microsoft.Win32;

namespace Elroto.Tools.SystemCheck.Query.Registry
{
    /// <summary>
    /// Represents the registry query provider.
    /// This class currently support the following queries:
    /// - object attributeValue(HKEY, key, attributeName)
    /// - int attributeValue(HKEY, key, attributeName)
    /// </summary>
    public class RegistryQueryProvider
    {
        /// <summary>
        /// Returns an int32 value of the corresponding attribute.
        /// </summary>
        /// <param name="hive">hive on which the key should be seaerched</param>
        /// <param name="path">search path</param>
        /// <param name="attribute">queried attribute name</param>
        /// <returns>value, null, in case the attribute does not exist</returns>
        public int? GetIntAttributeValue(RegistryHive hive, string path, string attribute)
        {
            int? value = null;
            object registryValue = GetAttributeValue(hive, path, attribute);
            if (registryValue != null)
            {
                // The unboxing cast throws InvalidCastException if the stored value is not a
                // 32-bit integer, such as a string or a QWORD.
                value = (int)registryValue;
            }

            return value;
        }

        /// <summary>
        /// Returns the value off the corresponding attribute.
        /// </summary>
        /// <param name="hive">hive on which the key should be seaerched</param>
        /// <param name="path">search path</param>
        /// <param name="attribute">queried attribute name</param>
        /// <returns>value, null, in case the attribute does not exit</returns>
        public object GetAttributeValue(RegistryHive hive, string path, string attribute)
        {
            object result = null;

            // The plain path is tried first; the Wow6432Node variant is read only when the plain
            // read gives null.
            result = this.GetAttributeValue(hive, path, attribute, false);
            
            if (result == null)
            {
                // A value that exists but is null cannot be told apart from one that is missing,
                // so both lead to the second lookup.
                result = GetAttributeValue(hive, path, attribute, true);
            }

            return result;
        }

        private object GetAttributeValue(RegistryHive hive, string path, string attribute, bool fromWow6432Node)
        {
            // A null path returns null before any key is opened.
            if (path == null)
            {
                return null;
            }

            object result = null;
            
            if (fromWow6432Node)
            {
                if (hive == RegistryHive.LocalMachine || hive == RegistryHive.CurrentUser)
                {
                    // Example: "SOFTWARE\\Vendor" becomes "SOFTWARE\\Wow6432Node\\Vendor"; paths
                    // not starting with SOFTWARE are used unchanged.
                    if (path.StartsWith("SOFTWARE", StringComparison.InvariantCultureIgnoreCase))
                    {
                        path = path.Insert("SOFTWARE".Length, string.Format("\\{0}", "Wow6432Node"));
                    }
                }

                if (hive == RegistryHive.ClassesRoot)
                {
                    // For ClassesRoot the node is prefixed, e.g. "CLSID" becomes
                    // "Wow6432Node\\CLSID".
                    path = path.Insert(0, string.Format("{0}\\", "Wow6432Node"));
                }
            }

            // Disposing the root key returned by the Registry static fields is part of this using
            // block.
            using (RegistryKey key = MapToRegistryHiveKey(hive))
            {
                // OpenSubKey returns null for a missing key, giving a null result without an
                // exception.
                using (RegistryKey valueKey = key.OpenSubKey(path))
                {
                    if (valueKey != null)
                    {
                        result = valueKey.GetValue(attribute);
                    }
                }
            }

            return result;
        }

        private RegistryKey MapToRegistryHiveKey(RegistryHive hive)
        {
            RegistryKey registryKey = null;
            
            // An unlisted hive value leaves the key null, and the caller then throws on
            // OpenSubKey.
            switch (hive)
            {
                case RegistryHive.ClassesRoot:
                    registryKey = Microsoft.Win32.Registry.ClassesRoot;
                    break;
                case RegistryHive.CurrentConfig:
                    registryKey = Microsoft.Win32.Registry.CurrentConfig;
                    break;
                case RegistryHive.CurrentUser:
                    registryKey = Microsoft.Win32.Registry.CurrentUser;
                    break;
                case RegistryHive.DynData:
                    registryKey = Microsoft.Win32.Registry.DynData;
                    break;
                case RegistryHive.LocalMachine:
                    registryKey = Microsoft.Win32.Registry.LocalMachine;
                    break;
                case RegistryHive.PerformanceData:
                    registryKey = Microsoft.Win32.Registry.PerformanceData;
                    break;
                case RegistryHive.Users:
                    registryKey = Microsoft.Win32.Registry.Users;
                    break;
            }

            return registryKey;
        }
    }
}
