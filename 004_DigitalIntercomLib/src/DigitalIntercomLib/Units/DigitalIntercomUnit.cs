/*
 * Models a networked unit that talks a pipe-terminated text protocol, where each frame is
 * "0:XML:<xml>|". Commands are wrapped in a product/set or product/get envelope and sent over a
 * TCPConnection on port 2008. Replies come back to parseTCPMessage, since the unit registers
 * itself as its connection's parser; it splits the stream into frames and hands the XML to
 * ReadFromXMLNode, which updates MAC, IP, version and dip state. Begin/End pairs coordinate
 * through shared fields: a pending flag for the version request, and a worker thread plus result
 * field for long tasks such as FTP firmware update and configuration download.
 */
namespace DigitalIntercomLib.Units
{
    using System;
    using System.Net.Sockets;
    using System.Xml;
    using Pelledor.CSharpCommon;
    using Pelledor.BoardsManager;
    using System.Globalization;
    using System.Threading;


    /// <summary>
    /// Base class for a unit that works with the XML protocol.
    /// </summary>
    public abstract class DigitalIntercomUnit:
        ITcpMessageParser, IRootAccessable<Compound>, IXmlNodeInitializer, ILabel
    {
        /// <summary>
        /// {0} is the payload and {1} is "set" or "get"; for example, "&lt;save/&gt;" with "set"
        /// gives "0:XML:&lt;product&gt;&lt;set&gt;&lt;save/&gt;&lt;/set&gt;&lt;/product&gt;|". The
        /// trailing '|' is the frame delimiter that parseTCPMessage splits on.
        /// </summary>
        private const string PRODUCT_XML_FORMAT = "0:XML:<product><{1}>{0}</{1}></product>|";
        /// <summary>
        /// Unlike PRODUCT_XML_FORMAT, this sends the caller's XML as-is, without the product
        /// envelope.
        /// </summary>
        private const string GET_RESPONSE_FORMAT = "0:XML:{0}|";
        /// <summary>
        /// Upper bound on the one-second polls of the FTP listing while patching; it is also used
        /// to top up the progress value once the loop ends.
        /// </summary>
        private const int TIMEOUT_UPDATE_SEC = 60;
        private const string PLAYING_ACK = "<RtspServer playing= \"\" ip=\"{0}\"/>";

        // members
        protected Compound compound;
        /// <summary>
        /// Shared singleton. The IP setter and Connect add this unit to it, and Disconnect removes
        /// it by the current IP.
        /// </summary>
        private DigitalIntercomUnitsCollection unitsCollection;
        /// <summary>
        /// Final segment of RtspStreamUrl; nothing in this class assigns it.
        /// </summary>
        protected String rtspStreamName;

        private int _dipSwitchState;
        /// <summary>
        /// Filled from the hex "dips_state" attribute in ReadFromXMLNode.
        /// </summary>
        public int DipSwitchState
        {
            get { return _dipSwitchState; }
            protected set { _dipSwitchState = value; }
        }

        private int _dipSwitchCount;
        public int DipSwitchCount
        {
            get { return _dipSwitchCount; }
            protected set { _dipSwitchCount = value; }
        }

        public Compound Root 
        {
            get
            {
                return this.compound;
            }
            set 
            {
                this.compound = value;
            }
        }

        public string RtspStreamUrl
        {
            get
            {
                return String.Format("RTSP://{0}:{1}/{2}", this.ip, 8554, rtspStreamName);
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        /// <summary>
        /// product and patch are filled only by a version reply in ReadFromXMLNode.
        /// </summary>
        string name, product, version, patch;
        string mac, type, ip;
        TCPConnection connection;
        FtpClient ftpClient;

        /// <summary>
        /// Set by UploadVersionBegin and cleared by ReadFromXMLNode when a version reply arrives;
        /// UploadVersionEnd polls it.
        /// </summary>
        bool getVersionRequestPending = false;
        string subnetMask = "";
        string defaultGateway = "";

        // constructors

        /// <summary>
        /// The constructor to a Remotable IPBoard.
        /// </summary>
        /// <param name="board">The board to operate upon.</param>
        public DigitalIntercomUnit(RemotableIPBoard board)
        {
            this.unitsCollection = DigitalIntercomUnitsCollection.Instance;
            // Goes through the IP setter, so the connection is built and the unit is added to the
            // collection before subnet, type and mac are copied.
            this.IP = board.IP;
            this.subnetMask = board.SubnetMask;
            this.defaultGateway = board.DefaultGateway;
            this.type = board.Type;
            this.mac = board.Mac;
        }

        /// <summary>
        /// Constructor for unit
        /// </summary>
        /// <param name="ip">IP of unit</param>
        /// <param name="type">Unit type</param>
        public DigitalIntercomUnit(string ip, string type)
        {
            this.unitsCollection = DigitalIntercomUnitsCollection.Instance;
            // Goes through the IP setter, which builds the connection and registers the unit.
            this.IP = ip;
            this.type = type;
        }

        /// <summary>
        /// Constructor to unit with unknown IP and MAC
        /// </summary>
        /// <param name="type">Unit type</param>
        public DigitalIntercomUnit(string type)
        {
            // Leaves ip and connection unset; Connect builds the connection on first use.
            this.unitsCollection = DigitalIntercomUnitsCollection.Instance;
            this.type = type;
        }

        // public methods 
        public override string ToString()
        {
            return String.Format("MAC:{0}\nIP:{1}", mac, ip);
        }

        public virtual bool Connect()
        {
            // A connection exists already unless the type-only constructor was used.
            if (this.connection == null)
            {
                this.connection = new TCPConnection(this.ip);
                this.connection.Parser = this;
            }

            // Re-added on every call, and every Send method below calls Connect first.
            this.unitsCollection.Add(this);
            // Returns whatever TCPConnection.Connect reports for port 2008.
            return this.connection.Connect(2008);
        }

        public virtual void Disconnect()
        {
            // Removal and close happen whenever a connection exists, also when the unit has gone
            // offline.
            if (this.connection != null)
            {
                this.unitsCollection.Remove(this.ip);
                this.connection.Close();
            }
        }

        /// <summary>
        /// Change the IP address to a static IP
        /// </summary>
        /// <param name="ip">The new ip to set to</param>
        /// <returns>If change succeed.</returns>
        public bool setStaticIp(string ip, string subnetmask, string gateway)
        {
            // Uses a temporary board built from the current IP and MAC. On success, IP is set
            // through its setter, so the TCP connection is rebuilt for the new address.
            RemotableIPBoard board = new RemotableIPBoard(this.ip, mac);
            BoardsCollection coll = BoardsCollection.Instance;

            bool result = board.SetStaticIP(ip, subnetmask, gateway);
            if (result)
                IP = board.IP;

            return result;
        }

        /// <summary>
        /// Change the IP address to a static IP
        /// </summary>
        /// <param name="ip">The new ip to set to</param>
        /// <returns>If change succeed.</returns>
        public bool setStaticIp(string ip)
        {
            return setStaticIp(ip, "255.0.0.0", ip);
        }

        public virtual bool Connected
        {
            get
            {
                // Reading this property writes to the socket: a bare "|" is sent as a probe, and
                // the result counts only if that send succeeds.
                return (this.connection != null && this.connection.Connected && this.connection.SendMessage("|"));
            }
        }

        /// <summary>
        /// Send a xml set command to the set port
        /// </summary>
        /// <param name="xmlMsg">Message to send</param>
        internal bool SendXmlSetCommand(string xmlMsg)
        {
            // If Connect fails, nothing is sent and false is returned.
            if (Connect())
            {
                return this.connection.SendMessage(String.Format(DigitalIntercomUnit.PRODUCT_XML_FORMAT, xmlMsg, "set"));
            }
            System.Threading.Thread.Sleep(0);
            return false;
        }

        /// <summary>
        /// Send a xml get response command
        /// </summary>
        /// <param name="xmlMsg">Message to send</param>
        public void SendGetResponseCommand(string xmlMsg)
        {
            // Connect's result is ignored, and the message is sent on the existing connection
            // regardless.
            this.Connect();
            this.connection.SendMessage(String.Format(DigitalIntercomUnit.GET_RESPONSE_FORMAT, xmlMsg));
        }

        /// <summary>
        /// Send the command to save current configurations to non-volatile memory.
        /// </summary>
        public void SendXmlSaveConfigCommand()
        {
            this.SendXmlSetCommand("<save/>");
        }

        /// <summary>
        /// Send the command to start a firmware update on the unit.
        /// </summary>
        public void SendXmlUpdateFirmwareCommand()
        {
            this.SendXmlSetCommand("<update_firmware/>");
        }

        /// <summary>
        /// Send a command to the unit to initiate a reset.
        /// </summary>
        public void SendXmlResetCommand()
        {
            this.SendXmlSetCommand("<reset type=\"1\"/>");
        }

        /// <summary>
        /// Send a xml get command to the set port
        /// </summary>
        /// <param name="xmlMsg">Message to send</param>
        internal void SendXmlGetCommand(string xmlMsg)
        {
            // No result is returned; any reply arrives later through parseTCPMessage.
            if (Connect())
                this.connection.SendMessage(String.Format(DigitalIntercomUnit.PRODUCT_XML_FORMAT, xmlMsg, "get"));
        }

        public virtual void sendDipswitchStateCommand() { }

        /// <summary>
        /// Send a request to get the version of the unit
        /// </summary>
        public void UploadVersionBegin()
        {
            // The flag is raised before sending so that a quick reply clearing it cannot be
            // overwritten afterwards.
            this.getVersionRequestPending = true;
            this.SendXmlGetCommand("<version/>");
        }

        /// <summary>
        /// Wait for response from get request after UploadVersionBegin()
        /// </summary>
        /// <returns>True if done uploading.</returns>
        public bool UploadVersionEnd()
        {

            // Checks 300 times at 10 ms intervals, about 3 seconds in total. On timeout it returns
            // false and the flag stays raised.
            for (int j = 0; j < 300; j++)
            {
                if (!this.getVersionRequestPending)
                    return true;
                System.Threading.Thread.Sleep(10);
            }

            return false;
        }

        /// <summary>
        /// Get all parameters for initializing unit
        /// </summary>
        public virtual void UploadConfigurationBegin()
        {
            this.Connect();

            // Connected sends a probe frame, so this verifies that the socket can actually be
            // written to.
            if (!this.Connected)
                throw new InvalidOperationException("Unit is not connected!");

            this.UploadVersionBegin();
        }

        /// <summary>
        /// Call after UploadConfigurationBegin() when performing a synchronies upload
        /// </summary>
        public virtual void UploadConfigurationEnd()
        {
            // Returns without waiting when disconnected, and the result of UploadVersionEnd is
            // discarded.
            if (!this.Connected)
                return;

            this.UploadVersionEnd();
        }


        /// <summary>
        /// FTP connection to the unit, created and logged in on first use
        /// </summary>
        public FtpClient FTP
        {
            get
            {
                // Created and logged in to the unit's IP on first access, then reused until
                // CloseFTP nulls it; the next access logs in again.
                if (ftpClient == null)
                {
                    ftpClient = new FtpClient();
                    ftpClient.Server = ip;
                    ftpClient.Login();
                }
                return ftpClient;
            }
        }

        /// <summary>
        /// Close FTP connection
        /// </summary>
        public void CloseFTP()
        {
            if (ftpClient != null)
            {
                ftpClient.Close();
                ftpClient = null;
            }
        }

        Pelledor.CSharpCommon.IProgress progress;

        /// <summary>
        /// Stores progress in a field the worker reads, sets Max to 90, and passes the params array
        /// to the thread as its single object argument. The thread field holds only the most
        /// recently started task.
        /// </summary>
        void LongPeriodTaskBegin(Pelledor.CSharpCommon.IProgress progress, ParameterizedThreadStart threadFunc, params object[] list)
        {
            this.progress = progress;
            progress.Max = 90;
            this.connectionThreadTask = new Thread(threadFunc);
            this.connectionThreadTask.Start(list);
        }

        bool LongPeriodResult;

        bool LongPeriodTaskEnd()
        {
            // Blocks until the worker finishes, signals completion to progress, and then returns
            // the result the worker wrote into LongPeriodResult.
            this.connectionThreadTask.Join();
            this.progress.OnProcessDone();
            return this.LongPeriodResult;
        }

        Thread connectionThreadTask;

        /// <summary>
        /// The outcome is left in LongPeriodResult and announced through UnitFirmwareUpdate.
        /// </summary>
        public void UpdateFirmware(string filename, Pelledor.CSharpCommon.IProgress progress)
        {
            progress.Max = 90;
            this.LongPeriodTaskBegin(progress, this.UpdateFirmwareThreadFunc, filename);
        }

        public void UpdateFirmware(string filename)
        {
            // DummyIProgress stands in when the caller has no progress sink.
            this.UpdateFirmware(filename, new Pelledor.CSharpCommon.DummyIProgress());
        }

        /// <summary>
        /// Raised from the worker thread, so handlers run on that thread.
        /// </summary>
        public event UnitFirmwareUpdateStatus UnitFirmwareUpdate;

        private void UpdateFirmwareThreadFunc(object obj)
        {
            progress.Value = 0;

            // The file name is element 0 of the params array built by LongPeriodTaskBegin.
            string filename = (string)((object[])obj)[0];
            // For type "FDU" the unit is cast to FrontDoorUnit to call its LED method before the
            // upload.
            if(this.type == "FDU") ((FrontDoorUnit)this).sendChangeToUpdateLeds();

            // Initiate FTP
            FtpClient ftp = this.FTP;

            // Goto pub directory.
            ftp.ChangeDir("/pub");

            // The sequence is: clear /pub, upload the file, send update_firmware over TCP, then
            // watch /pub for a file name starting with "finished" or "failed".
            UnitFirmwareUpdate(this, "Deleting old files...");
            // Delete old files
            string[] fileList = ftp.GetFileList();
            for (int i = 0; i < fileList.Length - 1; i++)
                ftp.DeleteFile(fileList[i]);

            UnitFirmwareUpdate(this, "Done");
            progress.Value += 1;
            // Upload the file
            ftp.Upload(filename);
            UnitFirmwareUpdate(this, "Uploading patch...");

            // Send command to unit
            progress.Value += 1;
            this.SendXmlUpdateFirmwareCommand();
            UnitFirmwareUpdate(this, "Done\n");
            UnitFirmwareUpdate(this, "Patching...");
            progress.Value += 1;

            int sec = 0;
            bool finish = false;
            bool reset = false;

            // Check for status
            fileList = ftp.GetFileList();
            // Each pass scans the listing, sleeps one second and refreshes it. "finished" ends the
            // loop; "failed" ends only the inner scan, so polling continues until the timeout.
            while (sec < TIMEOUT_UPDATE_SEC && !finish)
            {

                for (int i = 0; i < fileList.Length - 1; i++)
                {
                    if (fileList[i].StartsWith("finished"))
                    {
                        finish = true;
                        UnitFirmwareUpdate(this, "Done\n");
                        break;
                    }
                    else if (fileList[i].StartsWith("failed"))
                    {
                        UnitFirmwareUpdate(this, "Failed\n");
                        break;
                    }
                }
                System.Threading.Thread.Sleep(1000);
                try
                {
                    fileList = ftp.GetFileList();
                }
                catch (Exception e)
                {
                    // A SocketException while listing is taken as the unit resetting: reset is set
                    // and the loop is left. Exception types other than SocketException and
                    // NullReferenceException are rethrown.
                    if (e is SocketException)
                    {
                        UnitFirmwareUpdate(this, "Reseting....");
                        reset = true;
                        break;
                    }
                    else if (e is NullReferenceException)
                    {
                        // This retries, counting the second so the timeout still ends the loop.
                        sec++; continue;
                    }

                    throw;
                }

                // Each completed poll counts one second and one progress step.
                sec++;
                progress.Value += 1;
            }

            // Tops progress up as if all 60 polls had run. For example, at 3 before the loop with
            // 20 normal polls, the value is 23, and 23 - 20 + 60 = 63.
            progress.Value = progress.Value - sec + DigitalIntercomUnit.TIMEOUT_UPDATE_SEC;
            this.connection.Close();
            Thread.Sleep(1000);

            // The listing is cleaned only without a reset; after a reset the FTP session is not
            // touched again.
            if (!reset)
            {
                for (int i = 0; i < fileList.Length - 1; i++)
                    ftp.DeleteFile(fileList[i]);
            }

            // Success requires that "finished" was seen and no reset occurred.
            if (reset || !finish)
                finish = false;
            else
                finish = true;

            progress.Value = progress.Max;
            this.connection.Close();
            // Written before the final event so the result is in place for any reader of
            // LongPeriodResult.
            this.LongPeriodResult = finish;
            this.UnitFirmwareUpdate(this, finish ? "Update Succeed\n" : "Update Failed\n");
        }

        public bool ResetConfiguration()
        {
            // If Connect fails, false is returned and the unit-specific hook is not called.
            if (!Connect())
                return false;

            this.ResetConfigurationImpl();

            // The save command follows whatever the hook sent, so those settings are stored to
            // non-volatile memory; 150 ms pauses space the messages.
            System.Threading.Thread.Sleep(150);
            this.SendXmlSaveConfigCommand();
            System.Threading.Thread.Sleep(150);

            return true;
        }

        /// <summary>
        /// Unit specific function to reset configuration
        /// </summary>
        protected virtual void ResetConfigurationImpl()
        { }

        /// <summary>
        /// Download configurations from unit
        /// </summary>
        /// <param name="progress">Callback for progress</param>
        public void DownloadConfigurationBegin(IProgress progress)
        {
            this.LongPeriodTaskBegin(progress, this.DownloadConfigurationFunc);
        }

        /// <summary>
        /// Must call after DownloadConfigurationBegin()
        /// </summary>
        /// <returns>True if succeeded</returns>
        public bool DownloadConfigurationEnd()
        {
            return this.LongPeriodTaskEnd();
        }

        /// <summary>
        /// The result starts as false and becomes true only after the hook and the save command. On
        /// connect failure, progress completion is signalled here and again by LongPeriodTaskEnd.
        /// </summary>
        private void DownloadConfigurationFunc(Object param)
        {
            this.LongPeriodResult = false;

            if (!Connect())
            {
                this.progress.OnProcessDone();
            }
            else
            {

                this.DownloadConfigurationImpl();

                System.Threading.Thread.Sleep(150);
                this.SendXmlSaveConfigCommand();
                System.Threading.Thread.Sleep(150);

                this.LongPeriodResult = true;
            }
        }

        /// <summary>
        /// Unit specific function to download to download configurations from a unit
        /// </summary>
        protected virtual void DownloadConfigurationImpl()
        { }

        public String Mac
        {
            // Upper-cased on every read. mac stays null until a board or a reply's Mac attribute
            // supplies it, and reading this before then throws NullReferenceException.
            get { return mac.ToUpper(); }
        }

        public String Type
        {
            get { return type; }
            protected set { type = value; }
        }

        public String IP
        {
            get { return ip; }
            private set
            {
                // Every assignment closes the old connection, builds a new one and re-adds the unit
                // to the collection. This includes assignments from a reply's IP attribute.
                if (this.connection != null) this.connection.Close();
                this.ip = value;
                // The new connection is not opened here; Connect opens it.
                this.connection = new TCPConnection(this.ip);
                this.connection.Parser = this;
                this.unitsCollection.Add(this);
            }
        }

        public String SubnetMask
        {
            get { return subnetMask; }
        }

        public String DefaultGateway
        {
            get { return defaultGateway; }
        }

        public String Version
        {
            get { return version; }
        }

        /// <summary>
        /// Gives other types in the assembly the unit's TCP connection.
        /// </summary>
        internal TCPConnection Connection { get { return connection; } }

        /// <summary>
        /// Writes Mac, IP and FWVersion, the same attributes ReadFromXMLNode reads, plus Type.
        /// </summary>
        public virtual void  WriteXml(XmlWriter writer)
        {
 	        writer.WriteAttributeString("Mac", this.Mac);
            writer.WriteAttributeString("IP", this.IP);
            writer.WriteAttributeString("FWVersion", this.version);
            writer.WriteAttributeString("Type", this.Type);
        }

        /// <summary>
        /// Parse TCP Messsages that the unit sends.
        /// </summary>
        /// <param name="data">Data to parse</param>
        /// <param name="length">Length of data</param>
        /// <param name="connection">TCPConnection handling data</param>
        public void parseTCPMessage(byte[] data, int length, TCPConnection connection)
        {
            // Appended to a buffer because one read may hold part of a frame or several frames.
            string msg = System.Text.Encoding.ASCII.GetString(data, 0, length);
            remainMessage += msg;

            string[] msgHeader;
            int pipePos = remainMessage.IndexOf('|');

            while (pipePos != -1)
            {
                msgHeader = remainMessage.Substring(0, pipePos).Split(':');

                if (msgHeader.Length >= 3 && msgHeader[1] == "XML")
                {
                    XmlDocument xmlDoc;
                    string xmlMsg = msgHeader[2];
                    for (int i = 3; i < msgHeader.Length; i++)
                        xmlMsg += ":" + msgHeader[i];

                    xmlDoc = new XmlDocument();
                    // With no resolver, external entities and DTDs referenced by the message are
                    // not fetched.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(xmlMsg);
                    // Skips the product root and passes its first child; for example, <get> in
                    // <product><get><version .../></get></product>.
                    ReadFromXMLNode(xmlDoc.FirstChild.FirstChild);
                }
                // Drops the handled frame and its '|'; any unterminated tail stays buffered for
                // the next call.
                remainMessage = remainMessage.Substring(pipePos + 1);
                pipePos = remainMessage.IndexOf('|');
            }
        }

        // Received data that has not yet been terminated by '|'.
        string remainMessage = "";

        public virtual void ReadFromXMLNode(XmlNode node)
        {
            // These attributes are read from the node itself, for example the get element.
            XmlAttribute attribute = node.Attributes["Mac"];
            if (attribute != null)
                this.mac = attribute.Value;

            attribute = node.Attributes["IP"];
            if (attribute != null)
                this.IP = attribute.Value;

            attribute = node.Attributes["FWVersion"];
            if (attribute != null)
                this.version = attribute.Value;

            XmlNode response = node;
            // A version reply fills product, version and patch from the child element and clears
            // the pending flag, which releases UploadVersionEnd.
            if (response.Name == "get" && response.FirstChild.Name == "version")
            {
                this.product = node.FirstChild.Attributes["product"].Value;
                this.version = node.FirstChild.Attributes["version"].Value;
                this.patch = node.FirstChild.Attributes["patch"].Value;
                this.getVersionRequestPending = false;
            }

            // For get replies, dips_state is looked up on the inner element; otherwise it is
            // looked up on the node itself.
            if (response.Name == "get")
                response = response.FirstChild;

            foreach (XmlAttribute attr in response.Attributes)
            {
                if (attr.Name == "dips_state")
                {
                    int intValue = 0;
                    // Parsed as hex, so "1A" gives 26; if parsing fails, TryParse leaves 0 and the
                    // state becomes 0.
                    int.TryParse(attr.Value, NumberStyles.HexNumber, null, out intValue);
                    DipSwitchState = intValue;
                }
            }
        }

        public string Label
        {
            get { return this.Mac; }
            // Label mirrors the MAC; assigning it always throws.
            set { throw new Exception(String.Format("Invalid operation for type {0} ", this.GetType().Name)); }
        }

        public void sendRRToServer(string auIp)
        {
            System.Console.WriteLine("---Sending RR to " + this.type + " IP:" + this.ip);
            // Sent as a set command, with the given IP placed into PLAYING_ACK.
            this.SendXmlSetCommand(String.Format(PLAYING_ACK, auIp));
        }

        /// <summary>
        /// The call-related methods below do nothing here unless overridden; SendCallAuCommand
        /// returns false by default.
        /// </summary>
        public virtual void SendAnswerCallCommand(string ip, AnswerCallCommandType type)
        { }

        public virtual void SendStartAnswerCallCommand(string ip)
        { }

        public virtual void SendVideoMailStatus(int videoMail, string ip)
        { }

        public virtual void SendWaitingRecord(int apartmentNum,string ip)
        { }

        public virtual void SendStopAnswerCallCommand(string ip)
        { }

        public virtual void SendNotAvailableForAnswerCommand(string ip)
        { }

        public virtual void SendAnswerTimeoutCommand(string ip)
        { }

        public virtual bool SendCallAuCommand(string callerType, int id, string ip, string streamName)
        { 
            return false; 
        }

        public virtual void SendStopAnswerAuCommand(string ip)
        { }
    }
}
