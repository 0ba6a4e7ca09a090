/*
 * Shows the intro screen: a language picker filled with the catalogue's cultures and a read-only
 * box with the licence text or a problem message. On load the view fills the picker and switches
 * the catalogue to the OS language. Choosing an entry changes the catalogue language. On each
 * language change the label and the text are refreshed, and the picker is refreshed too if nothing
 * is selected yet.
 */
using System;
using System.Windows.Forms;

using Elroto.Tools.SystemCheck.TextCatalog;

using Elroto.Tools.SystemCheck.Views.Interfaces;

namespace Elroto.Tools.SystemCheck.Views.Implementations
{
    /// <summary>
    /// Introduction view
    /// </summary>
    public partial class IntroViewCtrl : TranslatableUserControl, IIntroViewCtrl
    {
        // Constructor
        public IntroViewCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Presenter for the MVP approach
        /// </summary>
        public SCPresenter Presenter { get; set; }

        private string IntroText
        {
            get
            {
                // Get the EULA text from the text catalog
                string introText = TextCatalogProvider.Instance.GetTranslatedText("txtEULA");

                // Display different messages when the OS or the permissions are not OK
                if (!Presenter.Model.CanExecUnderCurrentOS)
                {
                    // The OS check wins over the permission check: with an unsupported OS and
                    // missing permissions, only the unsupported-OS text is shown, and the EULA
                    // shows only when both checks pass.
                    introText = TextCatalogProvider.Instance.GetTranslatedText("txtUnsupportedOS");
                }
                else if (!Presenter.Model.HasRequiredCodeAccessPermissions)
                {
                    introText = TextCatalogProvider.Instance.GetTranslatedText("txtMissingCodeAccessPermissions");
                }

                return introText;
            }
        }

        //**-------------
        #region Text catalog methods
        protected override void OnLanguageChanged(object sender, EventArgs args)
        {
			// Here we use the text from our TextCatalog for the label
            this.lblLanguage.Text = TextCatalogProvider.Instance.GetTranslatedText("lblLanguage");
            this.txtEULA.Text = IntroText;

            // Setting SelectedItem raises SelectedIndexChanged, which changes the language again;
            // preselecting only while nothing is selected keeps later refreshes from overriding
            // the user's choice.
            if (cbLanguageSelector.SelectedItem == null)
            {
                this.cbLanguageSelector.SelectedItem = TextCatalogProvider.Instance.SelectedCultureInfo;
            }

        }

        #endregion

        //--------------
        private void IntroViewCtrl_Load(object sender, EventArgs e)
        {
            this.cbLanguageSelector.Items.AddRange(
                TextCatalogProvider.Instance.AvailableCultureInfos.ToArray());
            // The items are CultureInfoEx objects, so the list shows entries such as "English
            // (English)".
            this.cbLanguageSelector.DisplayMember = "DisplayName";

            // Set the language combo box based on OS language.
            TextCatalogProvider.Instance.ChangeLanguageToOSLang(); 
        }

        private void cbLanguageSelector_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Get current CultureInfo from viewbox for new language
            var currCultureInfo = cbLanguageSelector.SelectedItem as System.Globalization.CultureInfo;

            // Change language
            TextCatalogProvider.Instance.ChangeLanguageTo(currCultureInfo);
        }
	}
}
