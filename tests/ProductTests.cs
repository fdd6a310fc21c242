/*
 * Exercises the base product over its network paths. A camera board subclass answers discovery
 * searches and a static IP change. It also parses buffered TCP frames into set and get handling,
 * sending its get replies to a separate response port, and a TCP messenger hands it clients and
 * frees its port on stop. Other tests check that listening on a port already held ends with the
 * messenger not listening, and that a UDP discovery listener that is restarted delivers every
 * datagram whole. The tests bind fixed local ports, so the finally blocks stop their listeners and
 * restore the network settings they change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using DigitalIntercomLib.Units;
using ElteDor.Infrastructure.CSharpProductFeatures;
using Pelledor.CSharpCommon;
using Xunit;

namespace Tests
{
    public class ProductTests
    {
        /// <summary>
        /// A camera board that takes new IPs and sends its get replies to clientPortResponse.
        /// </summary>
        class Board : Product
        {
            /// <summary>
            /// The first argument is the port on which get replies are sent back; CU is the board
            /// type used when answering searches.
            /// </summary>
            public Board(int clientPortResponse) : base(clientPortResponse, "CU")
            {
                ProductName = "CU";
                VersionName = "2.1";
                // Lets the board accept a new static IP.
                SetIPEnabled = true;
            }
        }

        internal class ValueFeature : Feature
        {
            public string Value;
            public ValueFeature(Product product) : base("value", product) { }
            /// <summary>
            /// Requires a value attribute; every frame in these tests sets one.
            /// </summary>
            public override void setConfig(XmlNode xmlNode) { Value = xmlNode.Attributes["value"].Value; }
        }

        /// <summary>
        /// Keeps each datagram that a UDP listener hands on.
        /// </summary>
        class Datagrams : IUdpBroadcastMessageParser
        {
            public readonly List<string> Received = new List<string>();
            /// <summary>
            /// Datagrams arrive on the listener's thread, so adding to the list is locked.
            /// </summary>
            public void ParseUdpBroadcastMessage(string sourceIp, byte[] data) { lock (Received) Received.Add(Encoding.ASCII.GetString(data)); }
        }

        /// <summary>
        /// One frame of the product's replies to the configurator.
        /// </summary>
        static string ReadFrame(TcpClient reply)
        {
            // After five seconds without data, Read throws instead of holding the test forever.
            reply.ReceiveTimeout = 5000;
            string text = "";
            byte[] buffer = new byte[1024];
            int length;
            // Appends chunks until the text ends with the | terminator or the stream closes,
            // because one Read can return part of a frame.
            while (!text.EndsWith("|") && (length = reply.GetStream().Read(buffer, 0, buffer.Length)) > 0)
                text += Encoding.UTF8.GetString(buffer, 0, length);
            return text;
        }

        /// <summary>
        /// A client of the product's TCP port, once the port's listener, started on a thread of its own, takes clients.
        /// </summary>
        static TcpClient Connect(int port)
        {
            // Retries while the listener thread starts, 50 ms apart: failures on attempts 0 to 99
            // are caught, and the exception from attempt 100 fails the test.
            for (int i = 0; ; i++)
                try { return new TcpClient("127.0.0.1", port); }
                catch (SocketException) when (i < 100) { Thread.Sleep(50); }
        }

        [Fact]
        public void AnswersTheConfiguratorsSearchesAndTakesANewIP()
        {
            // NetworkConfig is one shared instance, so the current IP, mask and gateway are read
            // here and restored in finally.
            NetworkConfig config = NetworkConfig.Instance;
            string ip = config.IP, mask = config.SubnetMask, gateway = config.DeafaultGateway;
            List<DigitalIntercomUnit> found = new List<DigitalIntercomUnit>();
            DigitalIntercomUnitsFactory factory = new DigitalIntercomUnitsFactory();
            // Each search reply adds one unit.
            factory.UnitFound += found.Add;
            try
            {
                using (new Board(2008))
                {
                    factory.Search(new DummyIProgress());
                    factory.SearchByType(new DummyIProgress(), "CU");
                    factory.SearchByType(new DummyIProgress(), "FDU");
                    factory.SearchByMac(new DummyIProgress(), config.MAC);
                    // Four searches give three units because the board answers CU and not FDU.
                    Assert.Equal(3, found.Count);
                    Assert.All(found, unit => Assert.Equal(config.MAC + " " + ip, unit.Mac + " " + unit.IP));
                    // A CU reply is built as a CameraUnit.
                    Assert.IsType<CameraUnit>(found[0]);

                    // SETT: the stand-in adapter takes the IP in memory, and the board answers with it.
                    Assert.True(found[0].setStaticIp("127.0.0.21", "255.0.0.0", "127.0.0.1"));
                    // The new IP shows up in the shared NetworkConfig, which is why finally puts
                    // the old settings back.
                    Assert.Equal("127.0.0.21", config.IP);
                }
            }
            finally
            {
                // Runs even when an assertion fails, so later tests see the original network
                // settings.
                config.SetIP(ip, mask, gateway);
            }
        }

        [Fact]
        public void AnswersGetOnItsResponsePortAndSetsThroughAFeature()
        {
            // Plays the configurator's side: the board connects here to send its get replies.
            TcpListener configurator = new TcpListener(IPAddress.Loopback, 2018);
            configurator.Start();
            // The connection keeps bytes after the last complete frame in RemainMessage.
            TCPConnection connection = new TCPConnection("127.0.0.1");
            try
            {
                using (Board board = new Board(2018))
                {
                    ValueFeature feature = new ValueFeature(board);
                    // Registering RTC and DB features makes the get frame's RTC and DB elements
                    // answerable.
                    new FeatureRTC("RTC", board);
                    new FeatureDB(board, null);
                    // A frame that is not a product is skipped, and a DB node without a query runs none.
                    byte[] data = Encoding.ASCII.GetBytes("0:XML:<?xml version=\"1.0\"?><product><set><value value=\"w\"/></set></product>|" +
                        "0:XML:<product><get><version/><RTC date=\"\"/><DB/></get></product>|0:XML:<product><set><value value=\"x\"/></set></product>|");
                    // The three frames in one buffer are handled in order, so the value seen
                    // afterwards comes from the last set frame, x.
                    board.parseTCPMessage(data, data.Length, connection);

                    Assert.Equal("x", feature.Value);
                    // Every byte up to the last | was consumed, so nothing is carried over to the
                    // next read.
                    Assert.Equal("", connection.RemainMessage);
                    // The get frame made the board connect back to port 2018 before
                    // parseTCPMessage returned.
                    Assert.True(configurator.Pending());
                    // The reply repeats each get element under get response="1": version from
                    // ProductName and VersionName with an empty patch, RTC with today's date as
                    // dd/MM/yyyy, and an empty DB.
                    using (TcpClient reply = configurator.AcceptTcpClient())
                        Assert.Equal("0:XML:<product><get response=\"1\"><version product=\"CU\" version=\"2.1\" patch=\"\" />" +
                            "<RTC date=\"" + DateTime.Now.ToString("dd/MM/yyyy") + "\" /><DB /></get></product>|", ReadFrame(reply));
                }
            }
            finally
            {
                connection.Close();
                configurator.Stop();
            }
        }

        [Fact]
        public void ABlockingListenerHandsEachClientToTheProductAndFreesItsPortWhenStopped()
        {
            // The board connects back to this port with its replies.
            TcpListener configurator = new TcpListener(IPAddress.Loopback, 2018);
            configurator.Start();
            TcpClient reply = null;
            try
            {
                using (Board board = new Board(2018))
                {
                    ValueFeature feature = new ValueFeature(board);
                    ProductMessanger messanger = new ProductMessanger(board);
                    // false selects the blocking listener; the async one is only tried in the next
                    // test.
                    messanger.StartListen(2019, false);
                    // Two clients from this address, one after the other: the product answers both
                    // on the reply connection it opened for the first.
                    foreach (string value in new[] { "x", "y" })
                        using (TcpClient client = Connect(2019))
                        {
                            byte[] data = Encoding.ASCII.GetBytes("0:XML:<product><set><value value=\"" + value + "\"/></set></product>|" +
                                "0:XML:<product><get><version/></get></product>|");
                            client.GetStream().Write(data, 0, data.Length);
                            // Only the first client causes a reply connection; the second client's
                            // reply comes on the same one.
                            if (reply == null)
                            {
                                // The listener thread handles the client after Write returns, so
                                // the reply connection is waited for.
                                StandInBoards.WaitFor(() => configurator.Pending());
                                reply = configurator.AcceptTcpClient();
                            }
                            Assert.Equal("0:XML:<product><get response=\"1\"><version product=\"CU\" version=\"2.1\" patch=\"\" /></get></product>|", ReadFrame(reply));
                            // When the reply to the get has been read, the set frame sent before
                            // it in the same write has been applied.
                            Assert.Equal(value, feature.Value);
                        }

                    // StopListen runs on another task, so a hang fails the test after five seconds
                    // instead of blocking it.
                    Assert.True(Task.Run(() => messanger.StopListen()).Wait(5000));
                    // Start throws if port 2019 is still held, so binding it on any address shows
                    // the stopped listener released it.
                    TcpListener again = new TcpListener(IPAddress.Any, 2019);
                    again.Start();
                    again.Stop();
                }
            }
            finally
            {
                // reply stays null when no client was accepted.
                if (reply != null)
                    reply.Close();
                configurator.Stop();
            }
        }

        [Fact]
        public void ListeningOnAPortThatAnotherProgramHoldsEndsNotListening()
        {
            // Holds port 2019 on every address so that the messenger cannot bind it.
            TcpListener other = new TcpListener(IPAddress.Any, 2019);
            other.Start();
            try
            {
                foreach (bool asyncListen in new[] { false, true })
                {
                    // A null product is used, since no client ever connects.
                    ProductMessanger messanger = new ProductMessanger(null);
                    messanger.StartListen(2019, asyncListen);
                    // Both the blocking and the async listener must end with IsListening false,
                    // each within WaitFor's 200 checks 50 ms apart.
                    StandInBoards.WaitFor(() => !messanger.IsListening);
                }
            }
            finally
            {
                other.Stop();
            }
        }

        [Fact]
        public void ADiscoveryListenerStartedAgainReceivesEachDatagramWhole()
        {
            Datagrams datagrams = new Datagrams();
            // 200 messages whose lengths vary by i % 50 extra zeros; for example, message 53 is
            // FIND-M-53 followed by three zeros.
            string[] sent = Enumerable.Range(0, 200).Select(i => "FIND-M-" + i + new string('0', i % 50)).ToArray();
            using (UDPBroadcastMessanger messanger = new UDPBroadcastMessanger())
            using (UdpClient configurator = new UdpClient())
            {
                // Starting, stopping and starting again checks that a restarted listener binds the
                // port and receives.
                messanger.StartListen(1461, datagrams);
                messanger.StopListen();
                messanger.StartListen(1461, datagrams);
                // Gives the listener time to be bound before the first send.
                Thread.Sleep(200);
                for (int i = 0; i < sent.Length; i++)
                {
                    // ASCII uses one byte per character, so the string length is the byte count.
                    configurator.Send(Encoding.ASCII.GetBytes(sent[i]), sent[i].Length, "127.0.0.1", 1461);
                    // Sleeps 1 ms after every tenth datagram, twenty pauses in all.
                    if (i % 10 == 9)
                        Thread.Sleep(1);
                }

                StandInBoards.WaitFor(() => datagrams.Received.Count >= sent.Length);
                // Both sides are sorted because arrival order isn't checked; equal lists mean that
                // no datagram was lost, duplicated or cut.
                Assert.Equal(sent.OrderBy(s => s), datagrams.Received.OrderBy(s => s));
            }
        }
    }
}
