using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using DigitalIntercomLib.Units;
using Pelledor.BoardsManager;
using Pelledor.CSharpCommon;
using Xunit;

namespace Tests
{
    public class BoardSearchTests
    {
        [Fact]
        public void SearchByTypeAndByMacListTheBoardThatAnswers()
        {
            List<string> requests = new List<string>();
            byte[] reply = new BoardBroadcastSettings { Mac = "02:00:00:00:00:01", IP = "127.0.0.2", Type = "FDU" }.BroadcastSettingBytes;
            using (UdpClient board = new UdpClient(new IPEndPoint(IPAddress.Parse("127.0.0.2"), 1460)))
            {
                // The board answers each request from its own address, as a board answers a FIND.
                new Thread(() =>
                {
                    IPEndPoint from = null;
                    try
                    {
                        while (true)
                        {
                            requests.Add(Encoding.ASCII.GetString(board.Receive(ref from)));
                            board.Send(reply, reply.Length, "127.0.0.1", 5001);
                        }
                    }
                    catch (SocketException) { }
                    catch (System.ObjectDisposedException) { }
                }) { IsBackground = true }.Start();

                List<DigitalIntercomUnit> found = new List<DigitalIntercomUnit>();
                DigitalIntercomUnitsFactory factory = new DigitalIntercomUnitsFactory();
                factory.UnitFound += found.Add;
                Progress progress = new Progress();
                factory.SearchByType(progress, "FDU");
                factory.SearchByMac(progress, "02:00:00:00:00:01");

                Assert.Equal(new[] { "FIND-T-FDU", "FIND-M-02:00:00:00:00:01" }, requests);
                Assert.Equal(2, found.Count);
                FrontDoorUnit fdu = Assert.IsType<FrontDoorUnit>(found[0]);
                Assert.Equal("02:00:00:00:00:01", fdu.Mac);
                Assert.Equal("127.0.0.2", fdu.IP);
                Assert.True(progress.Done);
            }
        }
    }
}
