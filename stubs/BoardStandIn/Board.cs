// Stand-in for one intercom board (a device this machine lacks), part of the board stand-in
// (StandIn.cs): its TCP frames, its replies and what it keeps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using Pelledor.BoardsManager;

namespace BoardStandIn
{
    /// <summary>
    /// One emulated board at its own loopback address. It takes the configurator's frames
    /// "n:XML:xml|" on its address's TCP port 2008, keeps what set frames and save give it, answers
    /// get frames on a reply connection opened from its own address to 127.0.0.1:2008, and serves
    /// FTP with a /pub folder.
    /// </summary>
    public class Board
    {
        public const int TCP_PORT = 2008;
        private const string CONFIGURATOR_IP = "127.0.0.1";

        private readonly object sync = new object();
        private readonly List<string> frames = new List<string>();
        private readonly List<string> settings = new List<string>();
        private readonly List<string> saved = new List<string>();
        private readonly List<TcpClient> connections = new List<TcpClient>();
        private TcpListener listener;
        private TcpClient reply;

        internal TextWriter Log = TextWriter.Null;

        public string Type { get; private set; }
        public string Mac { get; private set; }
        public string IP { get; private set; }
        public string SubnetMask { get; private set; }
        public string DefaultGateway { get; private set; }
        public FtpServer Ftp { get; private set; }

        /// <summary>
        /// The file the last update_firmware took from /pub.
        /// </summary>
        public byte[] Firmware { get; private set; }

        public Board(string type, string mac, string ip)
        {
            Type = type;
            Mac = mac;
            IP = ip;
            SubnetMask = "255.0.0.0";
            DefaultGateway = "0.0.0.0";
            Ftp = new FtpServer(this);
        }

        /// <summary>
        /// The XML of every frame received, in order.
        /// </summary>
        public string[] Frames { get { lock (sync) return frames.ToArray(); } }

        /// <summary>
        /// The settings as the last save found them.
        /// </summary>
        public string[] Saved { get { lock (sync) return saved.ToArray(); } }

        /// <summary>
        /// The 49-byte IMAV discovery answer.
        /// </summary>
        public byte[] Packet
        {
            get { return new BoardBroadcastSettings { Mac = Mac, IP = IP, SubnetMask = SubnetMask, DefaultGateway = DefaultGateway, Type = Type + "\n" }.BroadcastSettingBytes; }
        }

        public override string ToString()
        {
            return string.Format("{0,-3} {1} {2}", Type, Mac, IP);
        }

        /// <summary>
        /// Runs action on a background thread, which ends quietly when its socket is closed.
        /// </summary>
        internal static void Run(Action action)
        {
            new Thread(() =>
            {
                try { action(); }
                catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException || e is InvalidOperationException) { }
            }) { IsBackground = true }.Start();
        }

        internal void Start()
        {
            try
            {
                listener = new TcpListener(IPAddress.Parse(IP), TCP_PORT);
                // The configurator listens on 0.0.0.0:2008 with the same option.
                listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                listener.Start();
                Ftp.Start(IP);
            }
            catch (SocketException)
            {
                Stop();
                throw;
            }
            TcpListener accepting = listener;
            Run(() =>
            {
                while (true)
                {
                    TcpClient client = accepting.AcceptTcpClient();
                    lock (sync) connections.Add(client);
                    Run(() => Receive(client));
                }
            });
        }

        internal void Stop()
        {
            if (listener != null)
                listener.Stop();
            Ftp.Stop();
            Drop();
        }

        /// <summary>
        /// Closes every connection to and from this board.
        /// </summary>
        public void Drop()
        {
            lock (sync)
            {
                foreach (TcpClient client in connections)
                {
                    try { client.Client.Shutdown(SocketShutdown.Both); }
                    catch (SocketException) { }
                    client.Close();
                }
                connections.Clear();
                reply = null;
            }
            Log.WriteLine("{0} dropped its connections", IP);
        }

        /// <summary>
        /// Takes a new address (SETT): the TCP and FTP listeners move there. An address that
        /// cannot be bound leaves the board where it was.
        /// </summary>
        internal void MoveTo(string ip, string subnetMask, string defaultGateway)
        {
            string old = IP;
            Stop();
            IP = ip;
            try
            {
                Start();
            }
            catch (SocketException e)
            {
                Log.WriteLine("{0} cannot move to {1}: {2}", old, ip, e.Message);
                IP = old;
                Start();
                return;
            }
            SubnetMask = subnetMask;
            DefaultGateway = defaultGateway;
            Log.WriteLine("{0} moved to {1}", old, this);
        }

        private void Receive(TcpClient client)
        {
            Decoder decoder = Encoding.UTF8.GetDecoder();
            StringBuilder text = new StringBuilder();
            byte[] buffer = new byte[4096];
            char[] chars = new char[4096];
            try
            {
                int count;
                while ((count = client.GetStream().Read(buffer, 0, buffer.Length)) > 0)
                {
                    text.Append(chars, 0, decoder.GetChars(buffer, 0, count, chars, 0));
                    int end;
                    while ((end = text.ToString().IndexOf('|')) >= 0)
                    {
                        string frame = text.ToString(0, end);
                        text.Remove(0, end + 1);
                        // A bare '|' is the configurator's connection probe.
                        if (frame.Length > 0)
                            Take(frame);
                    }
                }
            }
            finally
            {
                lock (sync)
                {
                    connections.Remove(client);
                    if (reply == client)
                        reply = null;
                }
                client.Close();
            }
        }

        private void Take(string frame)
        {
            Log.WriteLine("{0} <- {1}", IP, frame);
            string[] parts = frame.Split(new[] { ':' }, 3);
            if (parts.Length < 3 || parts[1] != "XML")
                return;
            lock (sync) frames.Add(parts[2]);
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(parts[2]);
            }
            catch (XmlException)
            {
                Log.WriteLine("{0}    bad XML, ignored", IP);
                return;
            }
            XmlElement command = doc.DocumentElement.FirstChild as XmlElement;
            if (doc.DocumentElement.Name != "product" || command == null)
                return;
            if (command.Name == "set")
            {
                foreach (XmlElement element in command.ChildNodes.OfType<XmlElement>())
                    Set(element);
            }
            else if (command.Name == "get" && !command.HasAttribute("response") && Answer(command))
            {
                command.SetAttribute("response", "1");
                SendReply(parts[0] + ":XML:" + doc.OuterXml + "|");
            }
        }

        private void Set(XmlElement element)
        {
            if (element.Name == "save")
            {
                lock (sync)
                {
                    saved.Clear();
                    saved.AddRange(settings);
                }
            }
            else if (element.Name == "update_firmware")
                UpdateFirmware();
            else
                lock (sync) settings.Add(element.OuterXml);
        }

        /// <summary>
        /// Fills in the values asked for: version; dips_state; a front door unit's type and button
        /// units (unit 0 and the internal buttons). False when it knows none of them.
        /// </summary>
        private bool Answer(XmlElement get)
        {
            bool answered = false;
            foreach (XmlElement element in get.ChildNodes.OfType<XmlElement>())
            {
                if (element.Name == "version")
                {
                    element.SetAttribute("product", Type);
                    element.SetAttribute("version", "1.0");
                    element.SetAttribute("patch", "0");
                    answered = true;
                }
                if (element.HasAttribute("dips_state"))
                {
                    element.SetAttribute("dips_state", "A5");
                    answered = true;
                }
                if (Type == "FDU" && element.Name == "FDUMainHandler" && element.HasAttribute("type"))
                {
                    element.SetAttribute("type", "primary");
                    answered = true;
                }
                XmlElement buttonUnits = element["buttonUnits"];
                if (Type == "FDU" && element.Name == "FDUMainHandler" && buttonUnits != null)
                {
                    foreach (string id in new[] { "0", "8" })
                    {
                        XmlElement unit = get.OwnerDocument.CreateElement("ButtonUnit");
                        unit.SetAttribute("id", id);
                        buttonUnits.AppendChild(unit);
                    }
                    answered = true;
                }
            }
            return answered;
        }

        /// <summary>
        /// Sends on the reply connection, opened once from this board's address.
        /// </summary>
        private void SendReply(string frame)
        {
            lock (sync)
            {
                try
                {
                    if (reply == null)
                    {
                        reply = new TcpClient(new IPEndPoint(IPAddress.Parse(IP), 0));
                        reply.Connect(CONFIGURATOR_IP, TCP_PORT);
                        connections.Add(reply);
                        TcpClient client = reply;
                        Run(() => Receive(client));
                    }
                    byte[] data = Encoding.UTF8.GetBytes(frame);
                    reply.GetStream().Write(data, 0, data.Length);
                }
                catch (Exception e) when (e is IOException || e is SocketException)
                {
                    Log.WriteLine("{0}    no reply connection: {1}", IP, e.Message);
                    if (reply != null)
                        reply.Close();
                    reply = null;
                    return;
                }
            }
            Log.WriteLine("{0} -> {1}", IP, frame);
        }

        /// <summary>
        /// Takes the uploaded file from /pub and writes the status entry the configurator polls
        /// for: "finished", or "failed" when /pub holds no file.
        /// </summary>
        private void UpdateFirmware()
        {
            KeyValuePair<string, byte[]> file = Ftp.Files.FirstOrDefault(f => !f.Key.StartsWith("finished") && !f.Key.StartsWith("failed"));
            Firmware = file.Value;
            Ftp.Put(file.Key != null ? "finished" : "failed", new byte[0]);
            Log.WriteLine("{0}    firmware update {1}", IP, file.Key != null ? "finished: " + file.Key : "failed: no file in /pub");
        }
    }
}
