/*
 * Owns a product's registered features and routes configuration requests to them by XML element
 * name. The constructor builds broadcast settings from NetworkConfig and starts UDP listening with
 * this object as the parser. Features add themselves through addFeature as they are built. TCP
 * data is framed by "|" into "prefix:XML:document" messages, whose get or set element is passed to
 * getConfig or setConfig, and a get is answered on the same connection. UDP "FIND" datagrams are
 * answered with the network settings, and "SETT" can change the IP address when SetIPEnabled
 * allows it. Dispose stops the listener and disposes every feature.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Text;
using Pelledor.CSharpCommon;
using Pelledor.CSharpCommon.Loggers;
using Pelledor.BoardsManager;

namespace ElteDor.Infrastructure.CSharpProductFeatures
{
    public class Product : IXmlSerializable, ITcpMessageParser, IUdpBroadcastMessageParser, IDisposable
    {
        /// <summary>
        /// Built in the constructor and updated only after NetworkConfig.SetIP succeeds.
        /// BroadcastSettingBytes builds a fresh object and does not read this field.
        /// </summary>
        private readonly BoardBroadcastSettings boardBroadcastSettings;

        private readonly UDPBroadcastMessanger udpBroadcastMessanger;

        public string ProductName { get; set; }
        protected string PatchName { get; set; }
        public string VersionName { get; set; }
        protected string ConfigurationFileName { get; set; }
        public int ClientPortResponse { get; set; }
        /// <summary>
        /// addFeature and getFeature take featuresCollectionLock around their access to this list.
        /// </summary>
        List<Feature> features = null;
        protected String remainMessage = "";
        public String BroadcastAlias { get; private set; }

        private object featuresCollectionLock = new object();

        public ILogger Loger { get; set; }
        public Product(string broadcastAlias)
        {
            this.BroadcastAlias = broadcastAlias;
            this.ProductName = "";
            this.VersionName = "";
            this.ConfigurationFileName = "";
            // The default response value, replaced when the two-argument constructor is used.
            this.ClientPortResponse = 2008;
            features = new List<Feature>();
            boardBroadcastSettings = new BoardBroadcastSettings() 
                                    { Mac = NetworkConfig.Instance.MAC, 
                                        SubnetMask = string.IsNullOrEmpty(NetworkConfig.Instance.SubnetMask) ? "0.0.0.0" : NetworkConfig.Instance.SubnetMask, 
                                        DefaultGateway = NetworkConfig.Instance.DeafaultGateway ?? "0.0.0.0", 
                                        IP = NetworkConfig.Instance.IP, 
                                        Type = BroadcastAlias };
            udpBroadcastMessanger = new UDPBroadcastMessanger();
            udpBroadcastMessanger.StartListen(1460, this);
            // SETT datagrams are ignored until a subclass sets this to true.
            SetIPEnabled = false;
        }

        public Product(int clientPortResponse, string broadcastAlias)
            : this(broadcastAlias)
        {
            this.ClientPortResponse = clientPortResponse;
        }

        public virtual void Dispose()
        {
            // The UDP listener is stopped first. The features are then disposed and the list is
            // emptied.
            udpBroadcastMessanger.StopListen();

            DisposeFeatures();

            ApplicationLoggers.Instance.Write(String.Format("Dispose Product {0} : Ended", ProductName));
        }

        protected virtual void DisposeFeatures()
        {
            // With no features nothing is logged and nothing is disposed.
            if(features != null && features.Count > 0)
            {
                ApplicationLoggers.Instance.Write(String.Format("Dispose Features starts"));
                foreach(Feature feature in features)
                {
                    feature.Dispose();
                    ApplicationLoggers.Instance.Write(String.Format("Dispose Feature {0} : Ended", feature.Name));
                }
                // Because the list is emptied here, a second call finds no features and does not
                // dispose any of them twice.
                features.Clear();
                ApplicationLoggers.Instance.Write(String.Format("Dispose Features ends"));
            }
        }

        #region IXmlSerializable Members

        public virtual void WriteXml(XmlWriter writer)
        {
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public virtual void ReadXml(XmlReader reader)
        {
        }

        #endregion

        public virtual void saveConfig()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement mainElement = doc.CreateElement("product");
            doc.AppendChild(mainElement);
        }

        public virtual void setConfig(XmlNode mainNode)
        {
            setConfig(mainNode, null);
        }

        public virtual void setConfig(XmlNode mainNode, TCPConnection connection)
        {
            // A node whose only child is save, as in <set><save/></set>, calls saveConfig and
            // skips dispatch to the features.
            if(mainNode.ChildNodes.Count == 1 && mainNode.ChildNodes[0].Name.Equals("save"))
                saveConfig();
            else
            {
                foreach(XmlNode node in mainNode.ChildNodes)
                    if (node != null)
                    {
                        // Children with no feature of that exact name are skipped. Each getFeature
                        // call takes the lock on its own.
                        if (getFeature(node.Name) == null)
                            continue;
                        getFeature(node.Name).setConfig(node, connection);
                    }
            }
        }

        private void loadConfiguration()
        {
            if (File.Exists(ConfigurationFileName))
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                try
                {
                    doc.Load(ConfigurationFileName);
                    foreach (XmlNode node in doc.ChildNodes)
                    {
                        if (node.Name == ProductName)
                            setConfig(node);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Bytes are decoded as ASCII and appended to the connection's RemainMessage. Each "|"
        /// closes one message, and text after the last "|" waits for the next call. For
        /// "7:XML:&lt;product&gt;&lt;get&gt;&lt;version/&gt;&lt;/get&gt;&lt;/product&gt;|" the
        /// prefix is "7", and the reply starts with the same prefix.
        /// </summary>
        public virtual void parseTCPMessage(byte[] data, int dataLength, TCPConnection connection)
        {
            string incomePart = Encoding.ASCII.GetString(data, 0, dataLength);

            connection.RemainMessage = connection.RemainMessage + incomePart;
            int endIndex = connection.RemainMessage.IndexOf('|');
            while (endIndex != -1)
            {
                string[] messagePart = connection.RemainMessage.Substring(0, endIndex).Split(new char[] { ':' });
                if (messagePart.Length >= 3 && messagePart[1] == "XML")
                {
                    XmlDocument xdoc;
                    string xmlMessage = messagePart[2];
                    string messareStart = messagePart[0];
                    // XML that contains colons, such as prefixed attribute names, was split apart
                    // above. The parts are joined here with ":" again.
                    for (int i = 3; i < messagePart.Length; i++)
                        xmlMessage += ":" + messagePart[i];
                    xdoc = new XmlDocument();
                    // A null resolver stops the parser from fetching external DTDs or entities
                    // named in the received text.
                    xdoc.XmlResolver = null;
                    try
                    {
                        xdoc.LoadXml(xmlMessage);
                    }
                    catch(Exception e)
                    {
                        // XML that will not parse is logged and its message is dropped. Parsing
                        // then continues with the next "|"-terminated message.
                        Loger.WriteError(e);
                        Loger.WriteWarning("Xml token " + xmlMessage);
                        connection.RemainMessage = connection.RemainMessage.Substring(endIndex + 1);
                        endIndex = connection.RemainMessage.IndexOf('|');
                        continue;
                    }
                    // Only a document whose root is product is handled. Any other root is dropped.
                    if (xdoc.FirstChild.Name != "product")
                    {
                        connection.RemainMessage = connection.RemainMessage.Substring(endIndex + 1);
                        endIndex = connection.RemainMessage.IndexOf('|');
                        continue;
                    }
                    // The first child of product chooses the action. get is answered and set is
                    // applied. Any other name falls through and is dropped.
                    if (xdoc.FirstChild.FirstChild.Name == "get")
                    {
                        // A get that already has a response attribute goes to setConfig and gets
                        // no reply.
                        if (xdoc.FirstChild.FirstChild.Attributes["response"] != null)
                            setConfig(xdoc.FirstChild.FirstChild, connection);
                        else
                        {
                            // response="1" is added, getConfig fills in the node, and the whole
                            // document is sent back with the original prefix and a closing "|"
                            // after connecting with ClientPortResponse.
                            XmlAttribute status = xdoc.FirstChild.FirstChild.OwnerDocument.CreateAttribute("response");
                            status.Value = "1";
                            xdoc.FirstChild.FirstChild.Attributes.Append(status);
                            getConfig(xdoc.FirstChild.FirstChild, connection);

                            connection.Connect(ClientPortResponse);
                            connection.SendMessage(messareStart + ":XML:" + xdoc.OuterXml + "|");
                        }
                    }
                    else if (xdoc.FirstChild.FirstChild.Name == "set")
                        setConfig(xdoc.FirstChild.FirstChild, connection);
                }
                // Messages whose second part is not "XML", or that have fewer than three parts,
                // reach this step with nothing done and are removed.
                connection.RemainMessage = connection.RemainMessage.Substring(endIndex + 1);
                endIndex = connection.RemainMessage.IndexOf('|');
            }
        }

        protected virtual void getConfig(XmlNode mainNode)
        {
            getConfig(mainNode, null);
        }

        /// <summary>
        /// An empty request node, such as &lt;get/&gt;, is passed to every feature in turn, so each
        /// one writes onto that same node. Otherwise each child is filled in by name.
        /// </summary>
        protected virtual void getConfig(XmlNode mainNode, TCPConnection connection)
        {
            if (mainNode.ChildNodes.Count == 0)
            {
                for (int i = 0; i < features.Count; i++)
                {
                    features[i].getConfig(mainNode, connection);
                }
            }
            else
            {
                for (int i = 0; i < mainNode.ChildNodes.Count; i++)
                {
                    XmlNode node = mainNode.ChildNodes[i];
                    if (node != null)
                    {
                        if (node.Name.Equals("version"))
                        {
                            // <version/> becomes <version product=".." version=".." patch=".."/>,
                            // filled from ProductName, VersionName and PatchName.
                            XmlAttribute status = node.OwnerDocument.CreateAttribute("product");
                            status.Value = ProductName;
                            node.Attributes.Append(status);
                            status = node.OwnerDocument.CreateAttribute("version");
                            status.Value = VersionName;
                            node.Attributes.Append(status);
                            status = node.OwnerDocument.CreateAttribute("patch");
                            status.Value = PatchName;
                            node.Attributes.Append(status);
                        }
                        else
                        {
                            Feature feature = getFeature(node.Name);
                            if (feature != null)
                                feature.getConfig(node, connection);
                        }
                    }
                }
            }
        }

        public void addFeature(Feature feature)
        {
            lock (featuresCollectionLock)
            {
                features.Add(feature);
            }
        }
        public Feature getFeature(string featureName)
        {
            lock (featuresCollectionLock)
            {
                // The name match is exact and case-sensitive. With duplicate names the first
                // feature added wins, and null is returned when no feature matches.
                return features.FirstOrDefault(t => t.Name.Equals(featureName));
            }
        }

        /// <summary>
        /// Built again from NetworkConfig on each read, so replies show the current network values.
        /// </summary>
        public byte[] BroadcastSettingBytes
        {
            get
            {
                var boardBroadcastSettings = new BoardBroadcastSettings() 
                                                    { Mac = NetworkConfig.Instance.MAC, 
                                                        SubnetMask = string.IsNullOrEmpty(NetworkConfig.Instance.SubnetMask) ? "0.0.0.0" : NetworkConfig.Instance.SubnetMask, 
                                                        DefaultGateway = NetworkConfig.Instance.DeafaultGateway ?? "0.0.0.0", 
                                                        IP = NetworkConfig.Instance.IP, 
                                                        Type = BroadcastAlias };
                return boardBroadcastSettings.BroadcastSettingBytes;
            }
        }
        /// <summary>
        /// Only the class or a subclass can turn on IP changes through SETT datagrams.
        /// </summary>
        public bool SetIPEnabled { get; protected set; }
        public void ParseUdpBroadcastMessage(String source_ip, byte[] data)
        {
            String findProductText = Encoding.ASCII.GetString(data);
            if (findProductText.StartsWith("FIND"))
            {
                // "FIND-T-name" is answered only when name equals ProductName, and "FIND-M-mac"
                // only when mac equals this MAC. A FIND with fewer than three dash-separated parts
                // is always answered. Any other selector gets no answer.
                string[] t = findProductText.Split(new char[] { '-' });
                if (t.Length > 2)
                {
                    if (t[1] == "T" && t[2] == ProductName)
                        udpBroadcastMessanger.sendMessage(5001, BroadcastSettingBytes);
                    else if (t[1] == "M" && t[2] == NetworkConfig.Instance.MAC)
                        udpBroadcastMessanger.sendMessage(5001, BroadcastSettingBytes);
                }
                else
                    udpBroadcastMessanger.sendMessage(5001, BroadcastSettingBytes);
            }
            else if (SetIPEnabled && findProductText.StartsWith("SETT"))
            {
                // The datagram is applied only if its MAC matches and its IP, mask or gateway
                // differs from the current value. The cached settings change only when SetIP
                // returns true.
                BoardBroadcastSettings receivedMessage = new BoardBroadcastSettings(data);
                if (receivedMessage.Mac == NetworkConfig.Instance.MAC)
                    if((receivedMessage.IP != NetworkConfig.Instance.getLocalHostIP()) ||
                       (receivedMessage.SubnetMask != NetworkConfig.Instance.SubnetMask) ||
                       (receivedMessage.DefaultGateway != NetworkConfig.Instance.DeafaultGateway))
                    {
                        if(NetworkConfig.Instance.SetIP(receivedMessage.IP, receivedMessage.SubnetMask, receivedMessage.DefaultGateway))
                        {
                            boardBroadcastSettings.IP = receivedMessage.IP;
                            boardBroadcastSettings.SubnetMask = receivedMessage.SubnetMask;
                            boardBroadcastSettings.DefaultGateway = receivedMessage.DefaultGateway;
                        }
                    }
            }
            else
            {
                // Every other datagram, including SETT while SetIPEnabled is false, goes to
                // setConfigUDP.
                setConfigUDP(source_ip, data);
            }
        }

        /// <summary>
        /// Does nothing here, so a subclass must override it to act on other UDP datagrams.
        /// </summary>
        protected virtual void setConfigUDP(String source_ip, byte[] data)
        {
        }
    }
}
