using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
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
            public Board(int clientPortResponse) : base(clientPortResponse, "CU")
            {
                ProductName = "CU";
                VersionName = "2.1";
                SetIPEnabled = true;
            }
        }

        internal class ValueFeature : Feature
        {
            public string Value;
            public ValueFeature(Product product) : base("value", product) { }
            public override void setConfig(XmlNode xmlNode) { Value = xmlNode.Attributes["value"].Value; }
        }

        [Fact]
        public void AnswersTheConfiguratorsSearchesAndTakesANewIP()
        {
            NetworkConfig config = NetworkConfig.Instance;
            string ip = config.IP, mask = config.SubnetMask, gateway = config.DeafaultGateway;
            List<DigitalIntercomUnit> found = new List<DigitalIntercomUnit>();
            DigitalIntercomUnitsFactory factory = new DigitalIntercomUnitsFactory();
            factory.UnitFound += found.Add;
            try
            {
                using (new Board(2008))
                {
                    factory.Search(new DummyIProgress());
                    factory.SearchByType(new DummyIProgress(), "CU");
                    factory.SearchByType(new DummyIProgress(), "FDU");
                    factory.SearchByMac(new DummyIProgress(), config.MAC);
                    Assert.Equal(3, found.Count);
                    Assert.All(found, unit => Assert.Equal(config.MAC + " " + ip, unit.Mac + " " + unit.IP));
                    Assert.IsType<CameraUnit>(found[0]);

                    // SETT: the stand-in adapter takes the IP in memory, and the board answers with it.
                    Assert.True(found[0].setStaticIp("127.0.0.21", "255.0.0.0", "127.0.0.1"));
                    Assert.Equal("127.0.0.21", config.IP);
                }
            }
            finally
            {
                config.SetIP(ip, mask, gateway);
            }
        }

        [Fact]
        public void AnswersGetOnItsResponsePortAndSetsThroughAFeature()
        {
            TcpListener configurator = new TcpListener(IPAddress.Loopback, 2018);
            configurator.Start();
            TCPConnection connection = new TCPConnection("127.0.0.1");
            try
            {
                using (Board board = new Board(2018))
                {
                    ValueFeature feature = new ValueFeature(board);
                    new FeatureRTC("RTC", board);
                    byte[] data = Encoding.ASCII.GetBytes("0:XML:<product><get><version/><RTC date=\"\"/></get></product>|" +
                        "0:XML:<product><set><value value=\"x\"/></set></product>|");
                    board.parseTCPMessage(data, data.Length, connection);

                    Assert.Equal("x", feature.Value);
                    Assert.True(configurator.Pending());
                    using (TcpClient reply = configurator.AcceptTcpClient())
                    {
                        reply.ReceiveTimeout = 5000;
                        string text = "";
                        byte[] buffer = new byte[1024];
                        int length;
                        while (!text.EndsWith("|") && (length = reply.GetStream().Read(buffer, 0, buffer.Length)) > 0)
                            text += Encoding.UTF8.GetString(buffer, 0, length);
                        Assert.Equal("0:XML:<product><get response=\"1\"><version product=\"CU\" version=\"2.1\" patch=\"\" />" +
                            "<RTC date=\"" + DateTime.Now.ToString("dd/MM/yyyy") + "\" /></get></product>|", text);
                    }
                }
            }
            finally
            {
                connection.Close();
                configurator.Stop();
            }
        }

        [Fact]
        public void SkipsAMessageThatIsNotAProductAndAnswersAGetWithNoChildren()
        {
            TcpListener configurator = new TcpListener(IPAddress.Loopback, 2018);
            configurator.Start();
            TCPConnection connection = new TCPConnection("127.0.0.1");
            try
            {
                using (Board board = new Board(2018))
                {
                    ValueFeature feature = new ValueFeature(board);
                    new FeatureDB(board, null);
                    byte[] data = Encoding.ASCII.GetBytes("0:XML:<?xml version=\"1.0\"?><product><set><value value=\"x\"/></set></product>|" +
                        "0:XML:<product><get/></product>|0:XML:<product><set><value value=\"y\"/></set></product>|");
                    board.parseTCPMessage(data, data.Length, connection);

                    Assert.Equal("y", feature.Value);
                    Assert.Equal("", connection.RemainMessage);
                    Assert.True(configurator.Pending());
                }
            }
            finally
            {
                connection.Close();
                configurator.Stop();
            }
        }
    }
}
