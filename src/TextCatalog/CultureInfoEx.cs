/*
 * Extends CultureInfo with a display name that joins the English and native names, and with
 * ordering by English name, so a list of these cultures can be sorted and shown in a picker.
 */
using System;
using System.Globalization;

namespace Elroto.Tools.SystemCheck.TextCatalog
{
    /// <summary>
    /// This is an extention of CultureInfo class. Extended to provide
    /// other readable and userfriendly properties.
    /// </summary>
    public class CultureInfoEx : CultureInfo, IComparable<CultureInfoEx>
    {
        #region Constructrors
        /// <summary>
        /// Initializes a new instance of the CultureInfoEx class based on the culture specified by name. 
        /// </summary>
        /// <param name="name">ex: "en-US"</param>
        public CultureInfoEx(string name) : base(name)
        {
        }
        #endregion

        #region Properties
        public override string DisplayName
        {
            // Formatted with the invariant culture so the pattern never depends on the current
            // culture; for "de" this gives "German (Deutsch)".
            get { return string.Format(CultureInfo.InvariantCulture,"{0} ({1})", EnglishName, NativeName); }
        }
        #endregion

        #region Public static methods
        /// <summary>
        /// Get english-US culture.
        /// </summary>
        /// <returns>CultureInfoEx for en-US culture</returns>
        public static CultureInfoEx GetUsCulture()
        {
            return new CultureInfoEx("en-US");
        }
        #endregion

        #region IComparable
        int IComparable<CultureInfoEx>.CompareTo(CultureInfoEx other)
        {
            // This explicit implementation is what List.Sort uses through the default comparer; a
            // null other throws.
            return EnglishName.CompareTo(other.EnglishName);
        }
        #endregion
    }
}
