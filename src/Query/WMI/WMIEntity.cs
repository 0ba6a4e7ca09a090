using System;
using System.Collections.Generic;
using System.Globalization;

namespace Elroto.Tools.SystemCheck.Query.WMI
{
    /// <summary>
    /// Represents one wmi instance with the attributes read from it.
    /// </summary>
    public class WMIEntity
    {
        #region Fields
        private readonly Dictionary<string, WMIAttribute> _attributes = new Dictionary<string, WMIAttribute>();
        #endregion

        #region Public Methods
        /// <summary>
        /// Stores a successfully read attribute; a later call with the same name replaces it.
        /// </summary>
        public void SetAttribute(string name, object value)
        {
            _attributes[name] = new WMIAttribute(name, value);
        }

        /// <summary>
        /// Stores an attribute that could not be read, without a value.
        /// </summary>
        public void SetErronousAttribute(string name, TWMIAttributeState state, string errorMessage)
        {
            _attributes[name] = new WMIAttribute(name, null) { WMIAttributeState = state, ErrorMessage = errorMessage };
        }

        public string GetAttributeAsString(string name)
        {
            return GetConvertedAttribute(name, value => Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        public UInt16? GetAttributeAsUInt16(string name)
        {
            return GetConvertedAttribute(name, value => (UInt16?)Convert.ToUInt16(value, CultureInfo.InvariantCulture));
        }

        public UInt32? GetAttributeAsUInt32(string name)
        {
            return GetConvertedAttribute(name, value => (UInt32?)Convert.ToUInt32(value, CultureInfo.InvariantCulture));
        }

        public UInt64? GetAttributeAsUInt64(string name)
        {
            return GetConvertedAttribute(name, value => (UInt64?)Convert.ToUInt64(value, CultureInfo.InvariantCulture));
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Null for a missing, unread or null attribute; a value that can't be converted gives null
        /// too and marks the attribute CastError with the reason.
        /// </summary>
        private T GetConvertedAttribute<T>(string name, Func<object, T> convert)
        {
            WMIAttribute attribute;
            if (!_attributes.TryGetValue(name, out attribute)
                || attribute.WMIAttributeState != TWMIAttributeState.Success
                || attribute.Value == null)
            {
                return default(T);
            }

            try
            {
                return convert(attribute.Value);
            }
            catch (Exception e)
            {
                attribute.WMIAttributeState = TWMIAttributeState.CastError;
                attribute.ErrorMessage = e.Message;
                return default(T);
            }
        }
        #endregion
    }
}
