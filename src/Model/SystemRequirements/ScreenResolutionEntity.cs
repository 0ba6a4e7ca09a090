/*
 * Captures the pixel size of each attached display through Windows Forms rather than WMI, and
 * formats it for the detection page and export. GetScreenResolutionEntities builds one entity per
 * Screen.AllScreens entry. Caption has only a private setter and is never assigned here, so it
 * stays null.
 */
using System;
using System.Collections.Generic;
using Elroto.Tools.SystemCheck.Misc;
using System.Management;
using System.Windows.Forms;

namespace Elroto.Tools.SystemCheck.Model.SystemRequirements
{
    /// <summary>
    /// Resolution entity
    /// </summary>
    internal class ScreenResolutionEntity: TypedEntity
    {
        #region Inner types
        /// <summary>
        /// These names are only used as export labels; nothing here sends them to WMI.
        /// </summary>
        private enum TSpecificAttributes
        {
            CurrentHorizontalResolution,
            CurrentVerticalResolution,
        }
        #endregion 

        #region Fields
        private string _caption;
        private UInt32? _currentHorizontalResolution;
        private UInt32? _currentVerticalResolution;
        #endregion 

        #region Public Properties

        public string Caption
        {
            get { return _caption; }
            private set { _caption = value; }
        }

        public UInt32? CurrentHorizontalResolution
        {
            get { return _currentHorizontalResolution; }
            private set { _currentHorizontalResolution = value; }
        }

        public UInt32? CurrentVerticalResolution
        {
            get { return _currentVerticalResolution; }
            private set { _currentVerticalResolution = value; }
        }

        /// <summary>
        /// Returns one entity per display, in the order Screen.AllScreens lists them, sized from
        /// each screen's Bounds in pixels.
        /// </summary>
        public static List<ScreenResolutionEntity> GetScreenResolutionEntities()
        {
            List<ScreenResolutionEntity> entities = new List<ScreenResolutionEntity>();

            foreach(Screen s in Screen.AllScreens)
            {
                ScreenResolutionEntity entity = new ScreenResolutionEntity();
                
                // Width and Height are int values cast to UInt32, so every entity built here has
                // both resolutions set.
                entity.CurrentHorizontalResolution = (UInt32) s.Bounds.Size.Width;
                entity.CurrentVerticalResolution = (UInt32) s.Bounds.Size.Height;
                
                entities.Add(entity);
            }
            return entities;
        }

        #endregion 

        #region Custom Serialization Methods

        /// <summary>
        /// Represents the text for detection page
        /// </summary>
        public override string DetectionText
        {
            get
            {
                // "??" takes the place of a missing dimension, e.g. "1920x??".
                string resX = (this.CurrentHorizontalResolution != null)
                    ? this.CurrentHorizontalResolution.ToString() : "??";
                string resY = (this.CurrentVerticalResolution != null)
                    ? this.CurrentVerticalResolution.ToString() : "??";

                return resX + "x" + resY;
            }
        }

        public override string ExportText
        {
            get
            {
                NameValueListFormatter nameValueFormatter = new NameValueListFormatter();

                // Horizontal is always exported before vertical.
                nameValueFormatter.AddAttribute(
                    TSpecificAttributes.CurrentHorizontalResolution.ToString(),
                    this.CurrentHorizontalResolution);
                nameValueFormatter.AddAttribute(
                    TSpecificAttributes.CurrentVerticalResolution.ToString(),
                    this.CurrentVerticalResolution);

                return nameValueFormatter.GetAsPrettyText();
            }
        }
        #endregion
    }
}
