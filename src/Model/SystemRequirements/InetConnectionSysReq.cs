/*
 * Tests for internet access by resolving a fixed host name through DNS and records the outcome as
 * an InetConnectionEntity. When the lookup succeeds, Detect adds a connected entity holding the
 * resolved host entry. On a SocketException it adds a not-connected entity with no host entry and
 * stores the exception as error info. Check reports OK or Warning from that entity, and IsOk
 * returns true whatever the outcome.
 */
using System.Net;
using System.Net.Sockets;
using Elroto.Tools.SystemCheck.TextCatalog;

namespace Elroto.Tools.SystemCheck.Model.SystemRequirements
{
    /// <summary>
    /// System requirement that handles an Inet connection.
    /// </summary>
    public class InetConnectionEntity : TypedEntity
    {
        public string Url { get; private set; }
        public bool IsConnected { get; private set; }
        public IPHostEntry HostEntry { get; private set; }

        /// <summary>
        /// The setters are private, so this factory is the only way the three values get filled.
        /// </summary>
        internal static InetConnectionEntity MapToSpecificEntity(string url,
                                                                 bool isConnected,
                                                                 IPHostEntry hostEntry)

        {
            var inetConnectionEntity = new InetConnectionEntity
                                           {
                                               Url = url,
                                               IsConnected = isConnected,
                                               HostEntry = hostEntry,
                                           };

            return inetConnectionEntity;
        }

        public override string DetectionText
        {
            get
            {
                var result = string.Empty;
                if (IsConnected)
                {
                    result = TextCatalogProvider.Instance.GetTranslatedText("InetConnectionSysReq.connected");
                }
                else
                {
                    result = TextCatalogProvider.Instance.GetTranslatedText("InetConnectionSysReq.notConnected");
                }

                return result;
            }
        }

        /// <summary>
        /// With a host entry, the export lists the checked URL, one line per resolved address and
        /// the host name returned by the lookup. Without one, only the IsConnected line and a
        /// HostEntry entry appear.
        /// </summary>
        public override string ExportText
        {
            get
            {
                var nameValueListFormatter = new Misc.NameValueListFormatter();
                nameValueListFormatter.AddAttribute("IsConnected", IsConnected);

                if (this.HostEntry != null)
                {
                    nameValueListFormatter.AddAttribute("Connection check URL", Url);

                    foreach (IPAddress ipAddress in this.HostEntry.AddressList)
                    {
                        nameValueListFormatter.AddAttribute("Connection check IP address", ipAddress.ToString());
                    }
                    nameValueListFormatter.AddAttribute("Connection check reverse DNS lookup", this.HostEntry.HostName);
                }
                else
                {
                    nameValueListFormatter.AddAttribute("HostEntry");
                }

                return nameValueListFormatter.GetAsPrettyText();
            }
        }
    }

    /// <summary>
    /// System requirement for 'Internet connection': checks SW installed on workstation only.
    /// </summary>
    public class InetConnectionSysReq : SystemRequirementBase
    {
        /// <summary>
        /// Host name resolved to judge connectivity; it is also stored as the entity's Url.
        /// </summary>
        const string WEB_ADDRESS = "www.microsoft.com";

        public InetConnectionSysReq(SCModel model, TSystemRequirementId systemRequirementId)
            : base(model, systemRequirementId)
        {
        }

        protected override void Detect()
        {
            try
            {
                // Only SocketException is caught. Any other exception from the lookup adds no
                // entity and propagates out of Detect.
                IPHostEntry pHostEntry = Dns.GetHostEntry(WEB_ADDRESS);
                DetectedEntities.Add(InetConnectionEntity.MapToSpecificEntity(WEB_ADDRESS, true, pHostEntry));
            }
            catch (SocketException se)
            {
                DetectedEntities.Add(InetConnectionEntity.MapToSpecificEntity(WEB_ADDRESS, false, null));
                AddErrorInfo(se);
            }
        }

        public override bool IsOk
        {
            get { return true; }
        }

        /// <summary>
        /// Reads only the first relevant entity: OK when it is connected, otherwise Warning,
        /// including when no entity exists.
        /// </summary>
        protected override TStatus Check()
        {
            TStatus retVal = TStatus.Warning;
            if (RelevantEntities.Count > 0)
            {
                var inetConnectionEntity = (InetConnectionEntity)RelevantEntities[0];
                if (inetConnectionEntity.IsConnected)
                {
                    retVal = TStatus.OK;
                }
            }

            return retVal;
        }
    }
}
