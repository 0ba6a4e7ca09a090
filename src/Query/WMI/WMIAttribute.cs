using System;
using System.Management;

namespace Elroto.Tools.SystemCheck.Query.WMI
{
    /// <summary>
    /// Represents a wmi attribute.
    /// </summary>
    public class WMIAttribute
    {
        #region Public Properties
        /// <summary>
        /// Attribute name
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Attribute value.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Attribute state
        /// </summary>
        public TWMIAttributeState WMIAttributeState { get; set; }

        /// <summary>
        /// Error message, in case of an error state read.
        /// </summary>
        public string ErrorMessage { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public WMIAttribute(string name, object value)
        {
            // New attributes start as Success; an error state must be set afterwards.
            this.WMIAttributeState = TWMIAttributeState.Success;
            this.Name = name;
            this.Value = value;
        }
        #endregion
    }
}
