/*
 * Decides whether the machine has a supported Bluetooth stack by scanning every system driver that
 * WMI reports. Detect keeps each driver whose description mentions Bluetooth. For those that also
 * mention USB or serial and point to an existing file, it attaches a BluetoothStackInformation
 * built from that file. RelevantEntities narrows the list to drivers that received such
 * information, IsFullfilled matches them against vendor substrings, and Check turns that into OK
 * or Warning.
 */
using System.Collections.Generic;
using Elroto.Tools.SystemCheck.Query.WMI;
using System;
using System.IO;

namespace Elroto.Tools.SystemCheck.Model.SystemRequirements
{
    public class BluetoothSysReq : SystemRequirementBase
    {
        private const string _query = "SELECT * FROM Win32_SystemDriver";

        public BluetoothSysReq(SCModel model, TSystemRequirementId systemRequirementId)
            : base(model, systemRequirementId)
        {
        }

        protected override void Detect()
        {
            var list = WMIQueryProvider.ExecuteWmiQuery(_query, Enum.GetNames(typeof(TSystemDriverAttributes)));

            foreach (var item in list)
            {
                var driver = SystemDriverEntity.MapToSystemDriverItem(item);

                // Drivers without a description are skipped entirely. The match uses the trimmed,
                // lowercased text, so "Generic Bluetooth Radio" qualifies.
                if (driver.Description != null)
                {
                    string desc = driver.Description.Trim().ToLowerInvariant();

                    if (desc.Contains("bluetooth"))
                    {
                        DetectedEntities.Add(driver);

                        // Only these drivers can get stack information, and only those can become
                        // relevant. A Bluetooth driver that mentions neither word stays in
                        // DetectedEntities but never counts toward IsFullfilled. A driver whose
                        // file yields no stack information is treated the same way.
                        if (desc.Contains("usb") || desc.Contains("serial"))
                        {
                            if (!String.IsNullOrEmpty(driver.PathName))
                                if (File.Exists(driver.PathName))
                                {
                                    var bsi = BluetoothStackInformation.MapToBluetoothStackInformation(driver);
                                    if (bsi != null)
                                    {
                                        driver.BluetoothStackInfo = bsi;
                                    }
                                }
                        }
                    }
                }
            }
        }

        public override List<TypedEntity> RelevantEntities
        {
            get 
            {
                var res = new List<TypedEntity>();

                // The cast holds because Detect adds only SystemDriverEntity objects.
                foreach (SystemDriverEntity entity in DetectedEntities)
                {
                    if (entity.BluetoothStackInfo != null)
                    {
                        res.Add(entity);
                    }
                }

                return res;
            }
        }

        /// <summary>
        /// A missing or unsupported stack gives Warning, never Error.
        /// </summary>
        protected override TStatus Check()
        {
            TStatus s = TStatus.Warning;

            if (IsFullfilled)
                s = TStatus.OK;

            return s;
        }

        /// <summary>
        /// Always true, whatever Status Check produced.
        /// </summary>
        public override bool IsOk
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// 1. Toshiba, Ezurio, Microsoft, Widcomm
        /// 2. Broadcom >= V2.0
        /// </summary>
        public bool IsFullfilled
        {
            get
            {
                bool res = false;
                // An entity that matches the first vendor substring is judged only by its product
                // version, so one reporting 1.9 fails even if its name also matches another
                // vendor. Otherwise any one of the four other substrings is enough. The loop stops
                // at the first entity that passes.
                foreach (SystemDriverEntity entity in RelevantEntities)
                {
                    var bsi = entity.BluetoothStackInfo;
                    if (bsi != null)
                    {
                        if (bsi.ContainsInNameOrCompany("broadcom"))
                        {
                            if (bsi.ProductVersion != null && bsi.ProductVersion >= new Version(2, 0))
                                res = true;
                        }
                        else
                        {
                            res = bsi.ContainsInNameOrCompany("widcomm") ||
                                bsi.ContainsInNameOrCompany("ezurio") ||
                                bsi.ContainsInNameOrCompany("toshiba") ||
                                bsi.ContainsInNameOrCompany("microsoft");
                        }
                        if (res)
                            break;
                    }
                }
                return res;
            }
        }
    }
}
