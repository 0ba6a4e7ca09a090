using System;
using System.Windows.Forms;

namespace Elroto.Tools.SystemCheck.TextCatalog
{
    /// <summary>
    /// Base of the controls that show catalogue texts: OnLanguageChanged runs on every language
    /// change of the TextCatalogProvider, from creation until the control is disposed.
    /// </summary>
    public class TranslatableUserControl : UserControl
    {
        public TranslatableUserControl()
        {
            TextCatalogProvider.Instance.CultureInfoChangedEvent += OnLanguageChanged;
        }

        /// <summary>
        /// Overridden to read the control's texts again from the catalogue.
        /// </summary>
        protected virtual void OnLanguageChanged(object sender, EventArgs args)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                TextCatalogProvider.Instance.CultureInfoChangedEvent -= OnLanguageChanged;
            }
            base.Dispose(disposing);
        }
    }
}
