/*
 * Lists sound devices found through WMI and checks that at least one reports an OK status. Detect
 * maps every row the query returns into a SoundCardEntity. The overridden RelevantEntities then
 * narrows DetectedEntities to devices whose Status contains OK. Check returns OK when that
 * narrowed list is non-empty and Warning otherwise, and IsOk always returns true.
 */
using System;
using System.Collections.Generic;
using Elroto.Tools.SystemCheck.Misc;
using Elroto.Tools.SystemCheck.Query.WMI;

namespace Elroto.Tools.SystemCheck.Model.SystemRequirements
{
    internal class SoundCardEntity : TypedEntity
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Caption { get; set; }
        public string Manufacturer { get; set; }
        public string ProductName { get; set; }
        public string Status { get; set; }

        /// <summary>
        /// Member names are the WMI property names requested by the query and used as lookup keys
        /// in MapToSpecificEntity; renaming one changes which property is read.
        /// </summary>
        private enum TSpecificWmiAttributes
        {
            Name,
            Description,
            Caption,
            Manufacturer,
            ProductName,
            Status
        }

        internal static string[] GetWmiAttributeNames()
        {
            return Enum.GetNames(typeof (TSpecificWmiAttributes));
        }

        /// <summary>
        /// All six values are copied as strings without checks, so any of them may be null or
        /// empty.
        /// </summary>
        internal static SoundCardEntity MapToSpecificEntity(WMIEntity wmiEntity)
        {
            var soundCardEntity = new SoundCardEntity();

            soundCardEntity.Name = wmiEntity.GetAttributeAsString(TSpecificWmiAttributes.Name.ToString());
            soundCardEntity.Description = wmiEntity.GetAttributeAsString(TSpecificWmiAttributes.Description.ToString());
            soundCardEntity.Caption = wmiEntity.GetAttributeAsString(TSpecificWmiAttributes.Caption.ToString());
            soundCardEntity.Manufacturer = wmiEntity.GetAttributeAsString(TSpecificWmiAttributes.Manufacturer.ToString());
            soundCardEntity.ProductName = wmiEntity.GetAttributeAsString(TSpecificWmiAttributes.ProductName.ToString());
            soundCardEntity.Status = wmiEntity.GetAttributeAsString(TSpecificWmiAttributes.Status.ToString());

            return soundCardEntity;
        }

        /// <summary>
        /// Uses the first non-empty value among Caption, Description and ProductName, else "??".
        /// Example: an empty Caption with Description "D" gives "D".
        /// </summary>
        public override string DetectionText
        {
            get
            {
                string retVal = string.Empty;

                if (!string.IsNullOrEmpty(Caption))
                {
                    retVal = Caption;
                }
                else if (!string.IsNullOrEmpty(Description))
                {
                    retVal = Description;
                }
                else if (!string.IsNullOrEmpty(ProductName))
                {
                    retVal = ProductName;
                }
                else
                {
                    retVal = "??";
                }

                return retVal;
            }
        }

        public override string ExportText
        {
            get
            {
                var nameValueListFormatter = new NameValueListFormatter();

                nameValueListFormatter.AddAttribute(TSpecificWmiAttributes.Name.ToString(), Name);
                nameValueListFormatter.AddAttribute(TSpecificWmiAttributes.Description.ToString(), Description);
                nameValueListFormatter.AddAttribute(TSpecificWmiAttributes.Caption.ToString(), Caption);
                nameValueListFormatter.AddAttribute(TSpecificWmiAttributes.Manufacturer.ToString(), Manufacturer);
                nameValueListFormatter.AddAttribute(TSpecificWmiAttributes.ProductName.ToString(), ProductName);
                nameValueListFormatter.AddAttribute(TSpecificWmiAttributes.Status.ToString(), Status);

                return nameValueListFormatter.GetAsPrettyText();
            }
        }
    }

    internal class SoundCardSysReq : SystemRequirementBase
    {
        /// <summary>
        /// Selects every column; the attribute list from GetWmiAttributeNames limits what the
        /// mapping reads.
        /// </summary>
        private const string _query =
            @"SELECT * FROM Win32_SoundDevice";

        public SoundCardSysReq(SCModel model, TSystemRequirementId systemRequirementId)
            : base(model, systemRequirementId)
        {
        }

        protected override void Detect()
        {
            List<WMIEntity> wmiEntities = WMIQueryProvider.ExecuteWmiQuery(_query, SoundCardEntity.GetWmiAttributeNames());
            if (wmiEntities != null && wmiEntities.Count > 0)
            {
                foreach (WMIEntity wmiEntity in wmiEntities)
                {
                    DetectedEntities.Add(SoundCardEntity.MapToSpecificEntity(wmiEntity));
                }
            }
        }

        /// <summary>
        /// Depends on the filtered RelevantEntities, so devices without an OK status do not count
        /// toward the OK result.
        /// </summary>
        protected override TStatus Check()
        {
            TStatus retVal = TStatus.Warning;
            if (RelevantEntities.Count > 0)
            {
                retVal = TStatus.OK;
            }

            return retVal;
        }

        public override bool IsOk
        {
            get { return true; }
        }

        /// <summary>
        /// Builds a new list on each access, so changing the returned list leaves DetectedEntities
        /// untouched. The foreach casts every detected entity to SoundCardEntity, so that list must
        /// hold only that type, as Detect ensures.
        /// </summary>
        public override List<TypedEntity> RelevantEntities
        {
            get
            {
                var retVal = new List<TypedEntity>();
                foreach (SoundCardEntity soundCardEntity in DetectedEntities)
                {
                    // String.Contains is an ordinal, case-sensitive substring test. "OK" passes,
                    // "ok" and "Degraded" do not, and any status that merely contains OK also
                    // passes.
                    if(!string.IsNullOrEmpty(soundCardEntity.Status) && soundCardEntity.Status.Contains("OK"))
                    {
                        retVal.Add(soundCardEntity);
                    }
                }

                return retVal;
            }
        }
    }
}
