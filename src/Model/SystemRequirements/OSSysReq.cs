/*
 * Reads the Win32_OperatingSystem WMI class and grades the installed Windows version against a
 * minimum. Detect maps each returned WMI row to an OSEntity and appends it to DetectedEntities.
 * Check then takes the first element of RelevantEntities, which this class does not override, and
 * walks a ladder of version thresholds. Versions below 6.0 fail. 6.0 and 6.1 pass only for
 * non-starter editions with enough service packs. 6.2 warns, and anything from 6.3 up passes.
 * Check reads what Detect stored, so Detect has to run first.
 */
using System;
using System.Collections.Generic;
using Elroto.Tools.SystemCheck.Query.WMI;
using Elroto.Tools.SystemCheck.TextCatalog;

namespace Elroto.Tools.SystemCheck.Model.SystemRequirements
{
    /// <summary>
    /// Represents the operating system requirement.
    /// </summary>
    public class OSSysReq: SystemRequirementBase
    {
        #region Fields
        /// <summary>
        /// WQL query whose columns are then narrowed to the names OSEntity.GetWmiAttributeNames
        /// returns.
        /// </summary>
        private const string _query = "SELECT * FROM Win32_OperatingSystem";
        #endregion

        #region Constructor
        /// <summary>
        /// Operating system requirement
        /// </summary>
        /// <param name="model">sysckeck model</param>
        /// <param name="systemRequirementId">identifies the requirement, must be osId</param>
        public OSSysReq(SCModel model, TSystemRequirementId systemRequirementId) 
            : base(model, systemRequirementId)
        {
        }
        #endregion
        
        #region Protected Methods
        
        /// <summary>
        /// Gets the operating system information.
        /// </summary>
        protected override void Detect()
        {
            // An ApplicationException from a failed WMI query is not caught here, so it propagates
            // to whoever calls Detect.
            List<WMIEntity> wmiEntities 
                = WMIQueryProvider.ExecuteWmiQuery(OSSysReq._query, OSEntity.GetWmiAttributeNames());

            if (wmiEntities != null && wmiEntities.Count > 0)
            {
                foreach (WMIEntity entity in wmiEntities)
                {
                    // Every row is kept without filtering; an unrecognised SKU is stored as Other
                    // by the mapper.
                    OSEntity specEntity = OSEntity.MapToSpecificEntity(entity);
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
            // Error is the default, so an empty RelevantEntities or a first element that is not an
            // OSEntity both end as Error; only a missing Version yields Unknown.
            TStatus retVal = TStatus.Error;

            if (this.RelevantEntities.Count > 0)
            {
                // Only the first relevant entity is graded; the as-cast yields null for any other
                // type, which leaves the default Error.
                OSEntity entity = this.RelevantEntities[0] as OSEntity;
                if (entity != null)
                {
                    if (entity.Version != null)
                    {
                        // Version compares major, then minor, then build; Version(5,1) has an
                        // undefined build of -1, so "6.1.7601" is not below 6.1 but is below 6.2
                        // and lands in the Windows 7 branch.
                        if (entity.Version < new Version(5,1))
                        {
                            // Win98, Win2K, etc.
                            retVal = TStatus.Error;
                        }
                        else if (entity.Version < new Version(6,0))
                        {
                            // Windows XP
                            retVal = TStatus.Error;
                        }
                        else if (entity.Version < new Version(6,1))
                        {
                            // Windows Vista
                            if (!entity.IsStarterEdition())
                            {
                                // A service pack WMI did not supply gives Unknown instead of a
                                // failure.
                                if (entity.ServicePackMajorVersion == null)
                                {
                                    retVal = TStatus.Unknown;
                                }
                                else if (entity.ServicePackMajorVersion >= 2)
                                {
                                    // Vista passes only from service pack 2 up; 0 or 1 falls
                                    // through to the Warning below.
                                    retVal = TStatus.OK;
                                }
                                else
                                {
                                    // AdditionalInfo carries the localized hint that goes with the
                                    // Warning; the same text key is used for Windows 7 and Windows
                                    // 8.
                                    this.AdditionalInfo = TextCatalogProvider.Instance.GetTranslatedText("OSSysReq.spUpdateRequired");
                                    retVal = TStatus.Warning;
                                }
                            }
                            else
                            {
                                // A Vista starter edition fails whatever its service pack.
                                retVal = TStatus.Error;
                            }
                        }
                        else if (entity.Version < new Version(6,2))
                        {
                            //Windows 7
                            if (!entity.IsStarterEdition())
                            {
                                if (entity.ServicePackMajorVersion == null)
                                {
                                    retVal = TStatus.Unknown;
                                }
                                else if (entity.ServicePackMajorVersion >= 1)
                                {
                                    // Windows 7 needs service pack 1 or later, so
                                    // ServicePackMajorVersion 0 gives a Warning.
                                    retVal = TStatus.OK;
                                }
                                else
                                {
                                    this.AdditionalInfo = TextCatalogProvider.Instance.GetTranslatedText("OSSysReq.spUpdateRequired");
                                    retVal = TStatus.Warning;
                                }
                            }
                            else
                            {
                                retVal = TStatus.Error;
                            }
                        }

                        else if (entity.Version < new Version(6,3))
                        {
                            //Windows 8
                            AdditionalInfo = TextCatalogProvider.Instance.GetTranslatedText("OSSysReq.spUpdateRequired");
                            // Every 6.2 system gets a Warning with the update hint, regardless of
                            // edition or service pack.
                            retVal = TStatus.Warning;
                        }
                        else if (entity.Version < new Version(6,4))
                        {
                            //Windows 8.1
                            retVal = TStatus.OK;
                        }
                        else
                        {
                            // everything newer than 6.4
                            retVal = TStatus.OK;
                        }
                    }
                    else
                    {
                        // A missing Version makes the result Unknown rather than Error.
                        retVal = TStatus.Unknown;
                    }
                }
            }

            return retVal;
        }
        #endregion
    }
}
