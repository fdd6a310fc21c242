// Stand-in for an intercom board's FTP server (a device this machine lacks), part of the board
// stand-in (StandIn.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace BoardStandIn
{
    /// <summary>
    /// A board's FTP server on its address, port 21, with one folder, /pub, kept in memory. It
    /// knows only the commands Mono's FtpWebRequest sends for the configurator's FtpClient; any
    /// login is taken, and passive mode is the only data mode.
    /// </summary>
    public class FtpServer
    {
        public const int PORT = 21;

        private readonly SortedDictionary<string, byte[]> pub = new SortedDictionary<string, byte[]>();
        private readonly Board board;
        private TcpListener listener;

        internal FtpServer(Board board)
        {
            this.board = board;
        }

        /// <summary>
        /// The files in /pub by name.
        /// </summary>
        public KeyValuePair<string, byte[]>[] Files { get { lock (pub) return pub.ToArray(); } }

        public void Put(string name, byte[] data)
        {
            lock (pub) pub[name] = data;
        }

        internal void Start(string ip)
        {
            listener = new TcpListener(IPAddress.Parse(ip), PORT);
            listener.Start();
            TcpListener accepting = listener;
            Board.Run(() =>
            {
                while (true)
                {
                    TcpClient client = accepting.AcceptTcpClient();
                    Board.Run(() => Session(client, ip));
                }
            });
        }

        internal void Stop()
        {
            if (listener != null)
                listener.Stop();
        }

        private void Session(TcpClient client, string ip)
        {
            using (client)
            {
                StreamReader reader = new StreamReader(client.GetStream(), Encoding.ASCII);
                StreamWriter writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
                string dir = "/";
                TcpListener data = null;
                writer.WriteLine("220 Board stand-in FTP");
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    board.Log.WriteLine("{0} ftp <- {1}", ip, line.StartsWith("PASS") ? "PASS ..." : line);
                    int space = line.IndexOf(' ');
                    string command = space < 0 ? line : line.Substring(0, space);
                    string arg = space < 0 ? "" : line.Substring(space + 1);
                    // A file argument names a file in /pub, given from the root or from dir.
                    string path = arg.StartsWith("/") ? arg : dir.TrimEnd('/') + "/" + arg;
                    string name = path.StartsWith("/pub/") && path.LastIndexOf('/') == 4 ? path.Substring(5) : null;
                    switch (command.ToUpperInvariant())
                    {
                        case "USER": writer.WriteLine("331 Password required"); break;
                        case "PASS": writer.WriteLine("230 Logged in"); break;
                        case "PWD": writer.WriteLine("257 \"{0}\" is the current directory", dir); break;
                        case "CWD":
                            string to = path.TrimEnd('/');
                            bool known = to == "" || to == "/pub";
                            if (known)
                                dir = to == "" ? "/" : to;
                            writer.WriteLine(known ? "250 OK" : "550 No such directory");
                            break;
                        case "TYPE": writer.WriteLine("200 OK"); break;
                        case "PASV":
                            data = new TcpListener(IPAddress.Parse(ip), 0);
                            data.Start();
                            int port = ((IPEndPoint)data.LocalEndpoint).Port;
                            writer.WriteLine("227 Entering Passive Mode ({0},{1},{2})", ip.Replace('.', ','), port / 256, port % 256);
                            break;
                        case "NLST":
                            string list = dir == "/pub" ? string.Concat(Files.Select(f => f.Key + "\r\n")) : "pub\r\n";
                            Transfer(writer, data, stream => stream.Write(Encoding.ASCII.GetBytes(list), 0, Encoding.ASCII.GetByteCount(list)));
                            break;
                        case "STOR":
                            if (name == null)
                            {
                                writer.WriteLine("553 Only /pub takes files");
                                break;
                            }
                            Transfer(writer, data, stream =>
                            {
                                MemoryStream file = new MemoryStream();
                                stream.CopyTo(file);
                                Put(name, file.ToArray());
                                board.Log.WriteLine("{0} ftp    stored /pub/{1}, {2} bytes", ip, name, file.Length);
                            });
                            break;
                        case "DELE":
                            bool deleted;
                            lock (pub) deleted = name != null && pub.Remove(name);
                            writer.WriteLine(deleted ? "250 Deleted" : "550 No such file");
                            break;
                        case "QUIT": writer.WriteLine("221 Bye"); return;
                        default: writer.WriteLine("502 Not implemented"); break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs transfer on the data connection the client opens to the passive port.
        /// </summary>
        private static void Transfer(StreamWriter writer, TcpListener data, Action<Stream> transfer)
        {
            if (data == null)
            {
                writer.WriteLine("425 Use PASV first");
                return;
            }
            writer.WriteLine("150 Opening data connection");
            using (TcpClient client = data.AcceptTcpClient())
                transfer(client.GetStream());
            data.Stop();
            writer.WriteLine("226 Transfer complete");
        }
    }
}
