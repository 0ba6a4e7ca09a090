using System;
using System.Collections.Generic;
using Elroto.Tools.SystemCheck.Misc;
using Elroto.Tools.SystemCheck.Query.WMI;

namespace Elroto.Tools.SystemCheck.Model.SystemRequirements
{
    /// <summary>
    /// Represents the hard disk system requirement.
    /// </summary>
    class HDSysReq : SystemRequirementBase
    {
        #region Fields

        /// <summary>
        /// query string
        /// </summary>
        private const string _query = "SELECT * FROM Win32_LogicalDisk";

        /// <summary>
        /// define the lower freespace requirement
        /// </summary>
        private const double REQ_LOWER_FREESPACE = 3 * HDEntity.GIGA_BYTE;  // 3GB

        /// <summary>
        /// define the upper freespace requirement
        /// </summary>
        private const double REQ_UPPER_FREESPACE = 10 * HDEntity.GIGA_BYTE; // 10 GB

        #endregion

        #region Constructor
        /// <summary>
        /// Hard disk system requirement
        /// </summary>
        /// <param name="model">SC model</param>
        /// <param name="systemRequirementId">system requirement id (must be HD)</param>
        public HDSysReq(SCModel model, TSystemRequirementId systemRequirementId) : base(model, systemRequirementId)
        {
        }
        #endregion

        #region private methods
        /// <summary>
        /// Detects
        /// </summary>
        protected override void Detect()
        {
            List<WMIEntity> wmiEntities = WMIQueryProvider.ExecuteWmiQuery(_query,
                HDEntity.GetWmiAttributeNames());

            // A null or empty result leaves DetectedEntities untouched, so Check later reports
            // Unknown.
            if (wmiEntities != null && wmiEntities.Count > 0)
            {
                foreach (WMIEntity entity in wmiEntities)
                {
                    HDEntity specEntity = HDEntity.MapToSpecificEntity(entity);

                    // Only local fixed disks are kept; network, removable and optical drives never
                    // count toward free space.
                    if (specEntity.DriveType != null && specEntity.DriveType == HDEntity.TDriveType.LocalDisk)
                    {
                        if (specEntity.MediaType != null && specEntity.MediaType == HDEntity.TMediaType.FixedHDMedia)
                        {
                            this.DetectedEntities.Add(specEntity);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks the requirement
        /// </summary>
        /// <returns>status of the requirement</returns>
        protected override TStatus Check()
        {
            // Zero detected disks gives Unknown rather than Error, because nothing could be
            // measured.
            if (this.RelevantEntities.Count == 0)
            {
                return TStatus.Unknown;
            }

            // With detected disks RelevantEntities returns one element, which is null when no disk
            // had non-null free space above zero; the as-cast then yields null and the result is
            // Error.
            HDEntity entity = this.RelevantEntities[0] as HDEntity;
            if (entity == null)
            {
                return TStatus.Error;
            }

            // Free space under 3 GiB (3 * 1024^3 = 3221225472 bytes) is an error; from 3 GiB up to
            // under 10 GiB is a warning; 10 GiB or more is OK.
            if (entity.FreeSpace < REQ_LOWER_FREESPACE)
            {
                return TStatus.Error;
            }
            else if (entity.FreeSpace >= REQ_LOWER_FREESPACE && entity.FreeSpace < REQ_UPPER_FREESPACE)
            {
                return TStatus.Warning;
            }

            return TStatus.OK;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// If we have more than 1 hd, we will chose the one with the most 
        /// free space for the checking algorithm.
        /// </summary>
        public override List<TypedEntity> RelevantEntities
        {
            get
            {
                List<TypedEntity> retVal = new List<TypedEntity>();

                HDEntity relevantEntity = null;
                // Starting at zero means a disk reporting zero free bytes is never chosen.
                UInt64? freespace = 0;
                foreach (HDEntity entity in this.DetectedEntities)
                {
                    // The strict greater-than keeps the first disk when several report the same
                    // free space.
                    if (entity.FreeSpace != null
                        && entity.FreeSpace > freespace)
                    {
                        freespace = entity.FreeSpace;
                        relevantEntity = entity;
                    }
                }

                // With detected disks the entry is added even when it is null; with none the list
                // stays empty.
                if (this.DetectedEntities.Count > 0)
                {
                    retVal.Add(relevantEntity);
                }

                return retVal;
            }
        }

        #endregion
    }
}
