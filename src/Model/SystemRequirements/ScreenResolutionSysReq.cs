/*
 * Passes when at least one attached display is at least 1024 by 600 pixels. Detect copies every
 * entity from ScreenResolutionEntity into DetectedEntities. RelevantEntities exposes all of them,
 * and Check scans them for the first screen that qualifies.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Elroto.Tools.SystemCheck.Model.SystemRequirements
{
    /// <summary>
    /// Screen resolution requirement
    /// </summary>
    internal class ScreenResolutionSysReq : SystemRequirementBase
    {
        #region Fields

        /// <summary>
        /// Both thresholds must hold for the same screen: 1280x720 passes, while 1024x576 fails on
        /// height.
        /// </summary>
        private const int REQ_HORIZONTAL_RESOLUTION = 1024;
        private const int REQ_VERTICAL_RESOLUTION = 600;

        #endregion

        #region Constructor

        /// <summary>
        /// Screen resolution requirement
        /// </summary>
        /// <param name="model">sysckeck model</param>
        /// <param name="systemRequirementId">Resolution requirement</param>
        public ScreenResolutionSysReq(SCModel model, TSystemRequirementId systemRequirementId)
            : base(model, systemRequirementId)
        {
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Gets the resolutions of all screens.
        /// </summary>
        protected override void Detect()
        {
            
            // Screens are read through Windows Forms, so no WMI exception can arise here.
            List<ScreenResolutionEntity> entities = ScreenResolutionEntity.GetScreenResolutionEntities();

            if(entities != null && entities.Count > 0)
            {
                foreach (ScreenResolutionEntity entity in entities)
                {
                    this.DetectedEntities.Add(entity);
                }
            }
        }

        /// <summary>
        /// Checks the requirement
        /// </summary>
        /// <returns>OK, if at least one screen meets the required resolution</returns>
        protected override TStatus Check()
        {
            // Error is the default, so having no screens at all fails, unlike RAMSysReq, which
            // reports Unknown in that case.
            TStatus retVal = TStatus.Error;
            foreach(ScreenResolutionEntity entity in RelevantEntities)
            {
                if (entity.CurrentHorizontalResolution != null 
                    && entity.CurrentHorizontalResolution >= REQ_HORIZONTAL_RESOLUTION
                    && entity.CurrentVerticalResolution != null
                    && entity.CurrentVerticalResolution >= REQ_VERTICAL_RESOLUTION)
                {
                    retVal = TStatus.OK;
                    // One qualifying screen is enough, so scanning stops at the first match.
                    break;
                }
            }

            return retVal;
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// All detected displays are relevant for the checking algorithm.
        /// </summary>
        public override List<TypedEntity> RelevantEntities
        {
            get
            {
                List<TypedEntity> retVal = new List<TypedEntity>();
                // Each call builds a new list, so changes a caller makes to it do not affect
                // DetectedEntities.
                foreach(ScreenResolutionEntity entity in DetectedEntities)
                {
                    retVal.Add(entity);
                }

                return retVal;
            }
        }

        #endregion
    }
}
