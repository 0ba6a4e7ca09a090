/*
 * Finds the program registered to open .html files and records its file version. Detect looks in
 * the current user's registry classes first and falls back to the local machine's. It follows the
 * .html association to a ProgID, then to that ProgID's open command, from which Parse takes the
 * quoted executable path. An entity is added only when version info can be read for that path.
 * Check returns OK if an entity exists and Warning otherwise, and IsOk always returns true.
 */
using System.Globalization;
using Microsoft.Win32;
using Elroto.Tools.SystemCheck.Misc;
using Elroto.Tools.SystemCheck.Query.Registry;

namespace Elroto.Tools.SystemCheck.Model.SystemRequirements
{
    public class WebBrowserEntity : TypedEntity
    {
        public SCFileVersionInfo SCFileVersionBrowser { get; set; }

        public override string DetectionText
        {
            get
            {
                string retVal = string.Empty;
                if (SCFileVersionBrowser != null)
                {
                    retVal = SCFileVersionBrowser.DetectionText;
                }
                return retVal;
            }
        }

        /// <summary>
        /// Relies on SCFileVersionBrowser being set, which Detect ensures for every entity it
        /// creates.
        /// </summary>
        public override string ExportText
        {
            get
            {
                var nameValueListFormatter = new NameValueListFormatter();
                SCFileVersionBrowser.AddToNameValueListFormatter("Web Browser File Version", nameValueListFormatter);

                return nameValueListFormatter.GetAsPrettyText();
            }
        }
    }

    public class WebBrowserSysReq : SystemRequirementBase
    {
        public WebBrowserSysReq(SCModel model, TSystemRequirementId systemRequirementId)
            : base(model, systemRequirementId)
        {
            RegistryQueryProvider = new RegistryQueryProvider();
        }

        private RegistryQueryProvider RegistryQueryProvider { get; set; }

        protected override void Detect()
        {
            // The current user is tried first, so a per-user association takes priority over the
            // machine-wide one.
            var executableFilePath = GetFullPathFromRegistry(RegistryHive.CurrentUser);
            if (string.IsNullOrEmpty(executableFilePath))
            {
                executableFilePath = GetFullPathFromRegistry(RegistryHive.LocalMachine);
            }

            if (!string.IsNullOrEmpty(executableFilePath))
            {
                SCFileVersionInfo scFileVersionInfo = SCFileVersionInfo.GetFileVersionInfo(executableFilePath);
                if (scFileVersionInfo != null)
                {
                    var webBrowserEntity = new WebBrowserEntity { SCFileVersionBrowser = scFileVersionInfo };
                    DetectedEntities.Add(webBrowserEntity);
                }
            }
        }

        /// <summary>
        /// Returns null as soon as either the ProgID or the command is missing or empty.
        /// </summary>
        private string GetFullPathFromRegistry(RegistryHive registryHive)
        {
            var progId = RegistryQueryProvider.GetAttributeValue(registryHive, @"SOFTWARE\Classes\.html", string.Empty) as
                         string;

            if (string.IsNullOrEmpty(progId))
            {
                return null;
            }

            var cmd =
                RegistryQueryProvider.GetAttributeValue(
                    registryHive,
                    string.Format(CultureInfo.InvariantCulture,
                                  @"SOFTWARE\Classes\{0}\shell\open\command", progId), string.Empty) as
                string;

            if (string.IsNullOrEmpty(cmd))
            {
                return null;
            }

            return Parse(cmd);
        }

        /// <summary>
        /// Splitting on quotes puts the first quoted segment at index 1; for the example below, the
        /// parts are an empty string, the path and " -nohome". An unquoted command splits into one
        /// part, so the result is null and no entity is added.
        /// </summary>
        private string Parse(string command)
        {
            // "c:\Program Files\Internet Explorer\IEXPLORE.EXE" -nohome
            string[] commandParts = command.Split('"');
            string executableFilePath = null;
            if (commandParts.Length > 1)
            {
                executableFilePath = commandParts[1];
            }

            return executableFilePath;
        }

        public override bool IsOk
        {
            get { return true; }
        }

        /// <summary>
        /// An entity exists only when a browser file version was read, so Warning means the lookup
        /// found nothing usable.
        /// </summary>
        protected override TStatus Check()
        {
            TStatus retVal = TStatus.Warning;
            if (RelevantEntities.Count > 0)
            {
                retVal = TStatus.OK;
            }

            return retVal;
        }
    }
}
