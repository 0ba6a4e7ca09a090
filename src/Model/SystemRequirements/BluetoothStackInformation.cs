/*
 * Builds a description of a Bluetooth stack from a driver file's version resource, or returns null
 * when that resource is absent or lacks a usable product and company name.
 * MapToBluetoothStackInformation is the entry point: it reads the file version info, filters it,
 * tidies the company name and asks WMI whether any logical device lists the file's description as
 * its purpose, which sets IsActive. Callers can then test the result against vendor substrings
 * with ContainsInNameOrCompany.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Elroto.Tools.SystemCheck.Query.WMI;

namespace Elroto.Tools.SystemCheck.Model.SystemRequirements
{
    // Internal
    class BluetoothStackInformation
    {
        public string ProductName { get; set; }
        public Version ProductVersion { get; set; }
        public string FileVersion { get; set; }
        public string CompanyName { get; set; }
        public bool IsActive { get; set; }


        /// <summary>
        /// Uses the driver's PathName as the file to inspect. A ProductName that contains "ddk
        /// driver", in any case, yields null just like an empty name, and so does an empty
        /// CompanyName.
        /// </summary>
        public static BluetoothStackInformation MapToBluetoothStackInformation(SystemDriverEntity systemDriverEntity)
        {
            var scFvi = SCFileVersionInfo.GetFileVersionInfo(systemDriverEntity.PathName);
            if (scFvi == null)
                return null;


            var fvi = scFvi.FVI;

            if (fvi == null)
                return null;

            if (String.IsNullOrEmpty(fvi.ProductName) || fvi.ProductName.ToLower().Contains("ddk driver"))
                return null;

            if (String.IsNullOrEmpty(fvi.CompanyName))
                return null;

            var bsi = new BluetoothStackInformation
            {
                CompanyName = Normalize(fvi.CompanyName),
                ProductVersion = MapToVersion(fvi.ProductMajorPart, fvi.ProductMinorPart),
                FileVersion = fvi.FileVersion,
                ProductName = fvi.ProductName,
                IsActive = GetDeviceState(fvi)
            };
            return bsi;
        }

        /// <summary>
        /// Both fields are trimmed and lowercased before the test, so substring must already be
        /// lowercase to match. The trim also removes the trailing space that Normalize leaves on
        /// CompanyName. A null field counts as an empty string.
        /// </summary>
        public bool ContainsInNameOrCompany(string substring)
        {
            bool res = false;

            string productName = String.Empty;
            string companyName = String.Empty;
            if (CompanyName != null)
                companyName = CompanyName.Trim().ToLowerInvariant();
            if (ProductName != null)
                productName = ProductName.Trim().ToLowerInvariant();

            res = companyName.Contains(substring) || productName.Contains(substring);

            return res;
        }

        /// <summary>
        /// True when the WMI query returns at least one row, that is, when some logical device is
        /// linked to a data file whose PurposeDescription equals this file's description.
        /// </summary>
        private static bool GetDeviceState(FileVersionInfo fvi)
        {
            const string query = "SELECT * FROM Win32_CIMLogicalDeviceCIMDataFile WHERE PurposeDescription ='{0}'";
            var q = String.Format(query, EscapeWqlString(fvi.FileDescription));
            List<WMIEntity> l = WMIQueryProvider.ExecuteWmiQuery(q, Enum.GetNames(typeof(TFileDescription)));
            return l.Count > 0;
        }

        private static string EscapeWqlString(string value)
        {
            // A null description becomes an empty string, so the query then matches devices with
            // an empty PurposeDescription.
            if (value == null)
                return String.Empty;
            // Doubles backslashes first and then escapes single quotes, so it's\a becomes it\'s\\a
            // and cannot end the quoted WQL literal early.
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        private enum TFileDescription { PurposeDescription }

        /// <summary>
        /// new Version throws for a negative part, so a negative major or minor yields null instead
        /// of an exception.
        /// </summary>
        private static Version MapToVersion(int major, int minor)
        {
            Version version = null;
            try
            {
                version = new Version(major, minor);
            }
            catch (Exception)
            {
                version = null;
            }
            return version;
        }

        /// <summary>
        /// Lowercases the text, splits it on single spaces, skips the empty pieces that repeated
        /// spaces produce and capitalizes each remaining word. Every word is followed by a space,
        /// so "big  TECH inc" becomes "Big Tech Inc ".
        /// </summary>
        private static string Normalize(String text)
        {
            string res = String.Empty;
            var parts = text.ToLower().Split(' ');
            foreach (var p in parts)
            {
                if (p.Length == 0)
                    continue;
                res = res + p.Substring(0, 1).ToUpper() + p.Substring(1) + " ";
            }
            return res;
        }
    }
}
