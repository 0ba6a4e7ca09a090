/*
 * Checks for an optical drive by listing every CD-ROM drive from WMI as a DVDorCDEntity. Check
 * returns OK when any relevant drive looks like a DVD and Warning for CD-only drives. With no
 * drives it returns Warning if the web connection requirement is OK, and Error otherwise.
 */
using System.Collections.Generic;
using Elroto.Tools.SystemCheck.Query.WMI;

namespace Elroto.Tools.SystemCheck.Model.SystemRequirements
{
    internal class DVDSysReq : SystemRequirementBase
    {
        private const string _query = "SELECT * FROM Win32_CDROMDrive";

        public DVDSysReq(SCModel model, TSystemRequirementId systemRequirementId)
            : base(model, systemRequirementId)
        {
        }

        protected override void Detect()
        {
            List<WMIEntity> wmiEntityList = WMIQueryProvider.ExecuteWmiQuery(_query, DVDorCDEntity.GetWmiAttributeNames());
            if (wmiEntityList != null && wmiEntityList.Count > 0)
            {
                // we found dvd or cd readers
                foreach (var entry in wmiEntityList)
                {
                    DetectedEntities.Add(DVDorCDEntity.MapToSpecificEntity(entry));
                }
            }
        }

        protected override TStatus Check()
        {
            TStatus state = TStatus.Error;
            if (RelevantEntities.Count > 0)
            {
                // we found dvd or cd readers
                state = TStatus.Warning;

                // A single DVD drive among several CD drives is enough for OK.
                foreach (DVDorCDEntity e in RelevantEntities)
                {
                    if (e.IsDVD())
                    {
                        state = TStatus.OK;
                        break;
                    }
                }
            }
            else
            {
                // shortcut: there is also a "normal" possibility to install NOAH over the network
                var sysReq = Model.GetSystemRequirement(TSystemRequirementId.WebConnection) as InetConnectionSysReq;
                if (sysReq != null && sysReq.Status == TStatus.OK)
                    state = TStatus.Warning;
            }
            return state;
        }
    }
}
