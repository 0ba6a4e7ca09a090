/*
 * Requires at least 3.75 GB of physical memory as reported by Win32_ComputerSystem. Detect turns
 * each returned row into a RAMEntity, and Check grades the first element of RelevantEntities.
 * Missing data of any kind gives Unknown, so only a known value below the threshold fails.
 */
using System;
using System.Collections.Generic;
using Elroto.Tools.SystemCheck.Misc;
using Elroto.Tools.SystemCheck.Query.WMI;
using Elroto.Tools.SystemCheck.TextCatalog;

namespace Elroto.Tools.SystemCheck.Model.SystemRequirements
{
    /// <summary>
    /// RAM system requirement
    /// </summary>
    class RAMSysReq : SystemRequirementBase
    {
        #region Fields
        /// <summary>
        /// query for available wmi attributes
        /// </summary>
        private const string _query = "SELECT * FROM Win32_ComputerSystem";


        /// <summary>
        /// defines required physical memory in bytes = 3.75 GB
        /// </summary>
        private const double REQ_PHYSICALMEMORY = 3 * RAMEntity.GIGA_BYTE + 0.75 * RAMEntity.GIGA_BYTE;
        #endregion

        #region Constructor
        /// <summary>
        /// Creates a new instance of RAMSysReq type
        /// </summary>
        /// <param name="model"></param>
        /// <param name="systemRequirementId"></param>
        public RAMSysReq(SCModel model, TSystemRequirementId systemRequirementId)
            : base(model, systemRequirementId)
        {
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Detect Memory
        /// </summary>
        protected override void Detect()
        {
            List<WMIEntity> wmiEntities = WMIQueryProvider.ExecuteWmiQuery(_query,
                RAMEntity.GetWmiAttributeNames());

            if (wmiEntities != null && wmiEntities.Count > 0)
            {
                foreach (WMIEntity entity in wmiEntities)
                {
                    RAMEntity specEntity = RAMEntity.MapToSpecificEntity(entity);
                    this.DetectedEntities.Add(specEntity);
                }
            }
        }

        /// <summary>
        /// Checks memory
        /// </summary>
        /// <returns>status of the requirement</returns>
        protected override TStatus Check()
        {
            // With no detected entity the result is Unknown, not Error.
            if (this.RelevantEntities.Count == 0)
            {
                return TStatus.Unknown;
            }

            // The as-cast yields null for an element that is not a RAMEntity, and that case is
            // also Unknown.
            RAMEntity entity = this.RelevantEntities[0] as RAMEntity;
            if (entity == null)
            {
                return TStatus.Unknown;
            }

            if (entity.TotalPhysicalMemory == null)
            {
                return TStatus.Unknown;
            }
            // The UInt64 is compared as a double against 3.75 × 1,073,741,824 = 4,026,531,840
            // bytes. A reported 4,294,967,296 passes, while 3,900,000,000 gives Error.
            if (entity.TotalPhysicalMemory < REQ_PHYSICALMEMORY)
            {
                return TStatus.Error;
            }

            return TStatus.OK;
        }
        #endregion
    }
}
