// Stand-in for the intercom boards (front door, apartment, master chorus, guard, camera and relay
// units), a device this machine lacks. Each emulated board lives at its own loopback address and
// answers the configurator as a board does: discovery on UDP 1460, XML frames on TCP 2008, FTP.
// It never binds 0.0.0.0:2008, UDP 5001 or UDP 1441, and sends nothing off this machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Pelledor.BoardsManager;

namespace BoardStandIn
{
    /// <summary>
    /// The emulated boards, and the discovery socket they share: one socket on 0.0.0.0:1460 takes
    /// the requests sent to any 127.x address. Each board answers from its own address to the
    /// configurator's 127.0.0.1:5001.
    /// </summary>
    public class StandIn : IDisposable
    {
        public const int DISCOVERY_PORT = 1460;
        private const int CONFIGURATOR_PORT = 5001;

        private readonly UdpClient udp;
        private readonly TextWriter log;

        public IList<Board> Boards { get; private set; }

        /// <summary>
        /// A front door unit, two apartment units, a master chorus, a guard unit, a camera unit
        /// and a relay unit, at 127.0.0.2 to 127.0.0.8.
        /// </summary>
        public static Board[] DefaultBoards()
        {
            return new[]
            {
                new Board("FDU", "02:00:00:00:00:01", "127.0.0.2"),
                new Board("AU", "02:00:00:00:00:02", "127.0.0.3"),
                new Board("AU", "02:00:00:00:00:03", "127.0.0.4"),
                new Board("MC", "02:00:00:00:00:04", "127.0.0.5"),
                new Board("GU", "02:00:00:00:00:05", "127.0.0.6"),
                new Board("CU", "02:00:00:00:00:06", "127.0.0.7"),
                new Board("REU", "02:00:00:00:00:07", "127.0.0.8"),
            };
        }

        /// <summary>
        /// Starts the boards; every frame and request they receive is written to log.
        /// </summary>
        public StandIn(TextWriter log, params Board[] boards)
        {
            this.log = TextWriter.Synchronized(log);
            Boards = boards;
            foreach (Board board in boards)
            {
                board.Log = this.log;
                board.Start();
            }
            udp = new UdpClient(new IPEndPoint(IPAddress.Any, DISCOVERY_PORT));
            Board.Run(Listen);
        }

        public Board this[string ip]
        {
            get { return Boards.FirstOrDefault(board => board.IP == ip); }
        }

        /// <summary>
        /// Closes the connections of the board at ip, as a board that goes off line.
        /// </summary>
        public void Drop(string ip)
        {
            Board board = this[ip];
            if (board != null)
                board.Drop();
            else
                log.WriteLine("no board at {0}", ip);
        }

        /// <summary>
        /// FIND answers from every board, FIND-T-type from the boards of that type, FIND-M-mac
        /// from the board with that MAC. SETT moves the board with the packet's MAC to the
        /// packet's address, when that is a loopback address.
        /// </summary>
        private void Listen()
        {
            IPEndPoint from = null;
            while (true)
            {
                byte[] data = udp.Receive(ref from);
                string text = Encoding.ASCII.GetString(data);
                string[] t = text.Split('-');
                BoardBroadcastSettings sett = text.StartsWith("SETT") && data.Length == 49 ? new BoardBroadcastSettings(data) : null;
                log.WriteLine("udp {0} <- {1}", from.Address, sett == null ? text : string.Format("SETT {0} {1} {2} {3}", sett.Mac, sett.IP, sett.SubnetMask, sett.DefaultGateway));
                foreach (Board board in Boards)
                {
                    if (text.StartsWith("FIND") && (t.Length <= 2 || (t[1] == "T" && t[2] == board.Type) || (t[1] == "M" && t[2] == board.Mac)))
                        Announce(board);
                    else if (sett != null && sett.Mac == board.Mac && sett.IP != board.IP)
                    {
                        if (IPAddress.IsLoopback(IPAddress.Parse(sett.IP)))
                            board.MoveTo(sett.IP, sett.SubnetMask, sett.DefaultGateway);
                        else
                            log.WriteLine("{0} refuses {1}: not a loopback address", board.IP, sett.IP);
                    }
                }
            }
        }

        private void Announce(Board board)
        {
            using (UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Parse(board.IP), 0)))
                client.Send(board.Packet, board.Packet.Length, "127.0.0.1", CONFIGURATOR_PORT);
            log.WriteLine("udp {0} -> IMAV {1}", board.IP, board);
        }

        public void Dispose()
        {
            udp.Close();
            foreach (Board board in Boards)
                board.Stop();
        }
    }
}
