using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;

using Elroto.Tools.SystemCheck.Properties;

namespace Elroto.Tools.SystemCheck.TextCatalog
{
	//#################################################################
	// Class TextCatalogProvider
	public class TextCatalogProvider
	{
		//*********************************
		// Fields
		
		///<summary>Stores a singleton instance of this class.</summary>
		private static TextCatalogProvider _instance = null;
		///<summary>An lock object that can be used to access code critical sections.</summary>
		private static Object _sLock = new Object();
   

		/// <summary>
		/// The loaded text catalog
		/// </summary>
		private XmlDocument _xmlDocument = null;

        /// <summary>
        /// This event is fired whenever the language is switched
		/// via ChangeLanguageTo(... method
        /// </summary>
        public event EventHandler<EventArgs> CultureInfoChangedEvent;

        #region Properties

        /// <summary>
        /// This method provides access to the singleton object.
        /// At the first call a TextCatalogProvider object gets created and the catalog is loaded.
        /// 
        /// It's thread safe ...
        /// and lazy initialization
        /// </summary>
        public static TextCatalogProvider Instance
        {
            get
            {
                lock (_sLock)
                {
                    if (_instance == null)
                    {
                        // Kept only once the catalog has loaded, so a failed load is tried again.
                        TextCatalogProvider instance = new TextCatalogProvider();
                        instance.LoadTextCatalogFromResource();
                        _instance = instance;
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// The CultureInfo object for the current selected language.
        /// </summary>
        public CultureInfo SelectedCultureInfo { get; private set; }
        #endregion

        #region Constructors
		public TextCatalogProvider()
		{
            this.SelectedCultureInfo = null;
		}
        #endregion

        #region Initialization
        /// <summary>
        /// Loads the text catalog
        /// </summary>
        private void LoadTextCatalogFromResource()
        {
            //Initialize Xml Document object only once.
            try
            {
                if (_xmlDocument == null)
                {
                    _xmlDocument = new XmlDocument();
                    _xmlDocument.LoadXml(Resources.TextCatalog);

                    //Throw exception if the xml file is empty.
                    if (AvailableCultureInfos == null || AvailableCultureInfos.Count == 0)
                    {
                        throw new ApplicationException("XML Textcatalog is empty!");
                    }
                    //Set culture based on the os language
                    this.ChangeLanguageToOSLang();
                }


            }
            catch (Exception exception)
            {
                //Place a breakpoint to know what XML parsing exception has occured
#if DEBUG
                Console.Write(exception.ToString());
#endif

                throw new ApplicationException("Error occured while loading the XML catalog.", exception);
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Get available culture infos. The culture info list is retrieved from the xml file
        /// by transform the "Language" nodes to CultureInfoEx object
        /// </summary>
        /// <returns>List of available CultureInfoEx objects</returns>
        public List<CultureInfoEx> AvailableCultureInfos
        {
            get
            {
                //Empty list to hold CultureInfoEx objects
                List<CultureInfoEx> availlableCultureInfos = new List<CultureInfoEx>();

                //select all language attribute nodes
                XmlNodeList langAttrNodes = _xmlDocument.SelectNodes("//Catalog/Language/@name");

                //Loop and add language code to the list
                if (langAttrNodes != null && langAttrNodes.Count > 0)
                {
                    foreach (XmlAttribute langAttr in langAttrNodes)
                    {
                        availlableCultureInfos.Add(new CultureInfoEx(langAttr.Value));
                    }
                }
                //Sort
                availlableCultureInfos.Sort();
                return availlableCultureInfos;
            }
        }

        /// <summary>
        /// Get DefaultCultureInfo object
        /// </summary>
        public CultureInfo DefaultCultureInfo
        {
            get
            {
                CultureInfo defaultCultureInfo = null;

                //Get the default lang element and retrieve language attribute value (ISO 639-1 two-letter code).
                XmlAttribute defaultLangAttr = (XmlAttribute)_xmlDocument.SelectSingleNode("//Catalog/Language[@default='true']/@name");

                //Scroll through the map and select the right DefaultCultureInfo object
                foreach (CultureInfo cultureInfo in AvailableCultureInfos)
                {
                    if (cultureInfo.TwoLetterISOLanguageName.Equals(defaultLangAttr.Value, StringComparison.InvariantCultureIgnoreCase))
                    {
                        defaultCultureInfo = cultureInfo;
                        break;
                    }
                }
                return defaultCultureInfo;
            }

        }
        #endregion

        #region Event helper methods
        /// <summary>
        /// Event helper method for subscribers
        /// </summary>
        protected void OnCultureInfoChangedEvent()
        {
            if (CultureInfoChangedEvent != null)
                CultureInfoChangedEvent(this, EventArgs.Empty);
        }

        #endregion

        #region Language change methods

        /// <summary>
        /// Sets the language based on the OS language. This method is called during initialization,
        /// and showing available languages in UI. Falls back to the default language if the OS culture
        /// doesnt match any available culture.
        /// </summary>
        public void ChangeLanguageToOSLang()
        {
            CultureInfo language = CultureInfo.CurrentUICulture;

            //If the culture is a specific one (like de-CH), use its parent,
            //the neutral culture (like de).
            if (!language.IsNeutralCulture)
            {
                language = language.Parent;
            }

            this.ChangeLanguageTo(language);
        }

        /// <summary>
        /// Method to change to a different language. If the passed in language code
        /// is not available in the xml file, language is changed to the default language.
        /// </summary>
        /// <param name="cultureInfo">CultureInfo for the new language to be changed to</param>
        public void ChangeLanguageTo(CultureInfo cultureInfo)
        {
            if (IsLanguageCodeAvailable(cultureInfo))
            {
                this.SelectedCultureInfo = cultureInfo;
            }
            else
            {
                this.SelectedCultureInfo = DefaultCultureInfo;
            }
            this.OnCultureInfoChangedEvent();
        }

        /// <summary>
        /// Returns if the culture info object is available in the list of available culture infos.
        /// </summary>
        /// <param name="cultureInfo">CultureInfo object to check for</param>
        /// <returns>True, if culture info is available in list of available culture infos. False otherwise.</returns>
        private bool IsLanguageCodeAvailable(CultureInfo cultureInfo)
        {
            bool languageCodeAvailable = false;

            foreach (CultureInfo currCultureInfo in AvailableCultureInfos)
            {
                if (cultureInfo.Equals(currCultureInfo))
                {
                    languageCodeAvailable = true;
                    break;
                }
            }
            return languageCodeAvailable;
        }
        #endregion

        #region Translate methods
        /// <summary>
        /// Retrievs the translated text for the given text id and culture id
        /// by searching through xml.
        /// </summary>
        /// <param name="textId">Text catalog id for whcih translated text has to be retrieved</param>
        /// <param name="currCulture">Culture which defines language in which text to be retrieved</param>
        /// <returns>Translated text if found. String Empty otherwise.</returns>
        private string GetTranslatedTextInternal(string textId, CultureInfo currCulture)
        {
            //Check incoming params
            if (string.IsNullOrEmpty(textId) || currCulture == null)
                return string.Empty;

            //Translated string to be returned
            string translatedString = string.Empty;

            //Xpath to select the right text element based in cultureId and textId passed as parameter
            string xPath = string.Format(CultureInfo.InvariantCulture, "//Catalog/Language[@name='{0}']/TextItem[@id='{1}']", currCulture.Name, textId);

            //Get text catalog node based on the xpath search
            XmlElement textCatalogNode = (XmlElement)_xmlDocument.SelectSingleNode(xPath);

            //If node is found, set the resulting translated string
            if (textCatalogNode != null)
            {
                translatedString = textCatalogNode.InnerText;
            }
            return translatedString;
        }

        /// <summary>
        /// Response method for returning the translated text based on the current
        /// language setting. The calling method should need to simply give the reference
        /// to that text in the Text Catalog.
        /// 
        /// If one tries to request a text for a missing language this method falls back
        /// to the default language.
        /// </summary>
        /// <param name="textId">Text catalog id for whcih translated text has to be retrieved</param>
        public string GetTranslatedText(string textId)
        {

            //First try the the translated text in user selected culture info
            string translatedText = GetTranslatedTextInternal(textId, SelectedCultureInfo);

            //If the translated text is not found in user selected culture, get the default text.
            if(string.IsNullOrEmpty(translatedText))
            {
                translatedText = GetDefaultText(textId);
            }
            
            return translatedText;
        }

        public string GetDefaultText(string textId)
        {
            return GetTranslatedTextInternal(textId, this.DefaultCultureInfo);
        }
        #endregion    
    }
}
