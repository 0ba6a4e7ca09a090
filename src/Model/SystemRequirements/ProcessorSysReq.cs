using System;
using System.Collections.Generic;
using Elroto.Tools.SystemCheck.Query.WMI;

namespace Elroto.Tools.SystemCheck.Model.SystemRequirements
{
    /// <summary>
    /// Represents the processor system requirement.
    /// </summary>
    class ProcessorSysReq : SystemRequirementBase
    {
        #region Fields

        /// <summary>
        /// query string
        /// </summary>
        private const string _query = "SELECT * FROM Win32_Processor";

        /// <summary>
        /// represents the minimum required number of cores
        /// </summary>
        private const int REQ_NR_CORES = 2;

        #endregion

        #region Constructor
        /// <summary>
        /// Processor system requirement
        /// </summary>
        /// <param name="model">SC model</param>
        /// <param name="systemRequirementId">system requirement id (must be a processor)</param>
        public ProcessorSysReq(SCModel model, TSystemRequirementId systemRequirementId)
            : base(model, systemRequirementId)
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
                ProcessorEntity.GetWmiAttributeNames());

            if (wmiEntities != null && wmiEntities.Count > 0)
            {
                foreach (WMIEntity entity in wmiEntities)
                {
                    ProcessorEntity specEntity = ProcessorEntity.MapToSpecificEntity(entity);
                    this.DetectedEntities.Add(specEntity);
                }
            }
        }

        /// <summary>
        /// Checks the requirement
        /// </summary>
        /// <returns>status of the requirement</returns>
        protected override TStatus Check()
        {
            // Error only when no processor reported a core count; once one is found the floor is
            // Warning.
            TStatus retVal = TStatus.Error;

            if (this.RelevantEntities.Count > 0)
            {
                retVal = TStatus.Warning;

                // The direct cast is safe here because RelevantEntities only adds ProcessorEntity
                // instances.
                ProcessorEntity entity = (ProcessorEntity)this.RelevantEntities[0];
                // At least 2 cores gives OK; 1 core gives Warning.
                if (entity.NumberOfCores != null
                    && entity.NumberOfCores >= ProcessorSysReq.REQ_NR_CORES)
                {
                    retVal = TStatus.OK;
                }
            }
            return retVal;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// If we have more than one processor, we will chose the one with the most cores
        /// for the checking algorithm.
        /// </summary>
        public override List<TypedEntity> RelevantEntities
        {
            get
            {
                List<TypedEntity> retVal = new List<TypedEntity>();

                ProcessorEntity relevantEntity = null;
                // Starting at zero skips processors reporting zero or null cores, which can leave
                // the list empty.
                UInt32 nrcores = 0;
                foreach (ProcessorEntity entity in this.DetectedEntities)
                {
                    // Strict greater-than keeps the first processor among equal core counts.
                    if (entity.NumberOfCores != null
                        && entity.NumberOfCores > nrcores)
                    {
                        nrcores = (UInt32)entity.NumberOfCores;
                        relevantEntity = entity;
                    }
                }

                if (relevantEntity != null)
                {
                    retVal.Add(relevantEntity);
                }

                return retVal;
            }
        }

        #endregion
    }
}
