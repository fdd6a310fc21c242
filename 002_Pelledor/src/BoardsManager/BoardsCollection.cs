using System;
using System.Linq;
using System.Text;
using System.Threading;
using Pelledor.CSharpCommon;

namespace Pelledor.BoardsManager
{
    /// <summary>
    /// Finds the boards on the network. Requests are broadcast to UDP port 1460 (to the address of
    /// the BroadcastAddress setting, see UDPBroadcastMessanger), and each board's IMAV reply,
    /// received on UDP port 5001, raises BoardFound while a search runs.
    /// </summary>
    public class BoardsCollection : Singleton<BoardsCollection>, IUdpBroadcastMessageParser, IDisposable
    {
        private const int BOARD_PORT = 1460;
        private const int REPLY_PORT = 5001;
        private const int SETTINGS_BYTES_COUNT = 49;
        /// <summary>
        /// A search waits SEARCH_STEPS steps of STEP_MS for replies, one progress step each.
        /// </summary>
        private const int SEARCH_STEPS = 20;
        private const int STEP_MS = 100;
        /// <summary>
        /// A board that took new settings is asked for them this many times, a second apart.
        /// </summary>
        private const int ACKNOWLEDGE_TRIES = 5;

        private readonly UDPBroadcastMessanger messanger = new UDPBroadcastMessanger();
        private volatile bool searching;
        private BoardBroadcastSettings awaitedSetting;
        private readonly AutoResetEvent settingAcknowledged = new AutoResetEvent(false);

        public event BoardFound BoardFound;

        private BoardsCollection()
        {
            messanger.StartListen(REPLY_PORT, this);
        }

        public void Search(IProgress progress)
        {
            Search(progress, "FIND");
        }

        public void SearchByMac(IProgress progress, string mac)
        {
            Search(progress, "FIND-M-" + mac);
        }

        public void SearchByType(IProgress progress, string type)
        {
            Search(progress, "FIND-T-" + type);
        }

        public void SearchByTypes(IProgress progress, string[] types)
        {
            Search(progress, types.Select(type => "FIND-T-" + type).ToArray());
        }

        /// <summary>
        /// Sends the requests and blocks while the replies come in, moving progress one step each
        /// STEP_MS, until the search time is over or StopSearch is called.
        /// </summary>
        private void Search(IProgress progress, params string[] requests)
        {
            searching = true;
            foreach (string request in requests)
                messanger.sendMessage(BOARD_PORT, request);

            progress.Max = SEARCH_STEPS;
            for (int step = 1; step <= SEARCH_STEPS && searching; step++)
            {
                Thread.Sleep(STEP_MS);
                progress.Value = step;
            }
            searching = false;
            progress.OnProcessDone();
        }

        public void StopSearch()
        {
            searching = false;
        }

        public void ParseUdpBroadcastMessage(string sourceIp, byte[] data)
        {
            if (data.Length != SETTINGS_BYTES_COUNT || Encoding.ASCII.GetString(data, 0, 4) != "IMAV")
                return;
            BoardBroadcastSettings settings = new BoardBroadcastSettings(data);

            BoardBroadcastSettings awaited = awaitedSetting;
            if (awaited != null && awaited.Mac == settings.Mac && awaited.IP == settings.IP)
                settingAcknowledged.Set();

            BoardFound handler = BoardFound;
            if (searching && handler != null)
                handler(new RemotableIPBoard(settings.IP) { BroadcastSetting = settings });
        }

        /// <summary>
        /// Sends a SETT packet, then asks the board with this MAC for its settings until it answers
        /// with the IP the packet gave it. False when it never does.
        /// </summary>
        public bool settingAcknowledge(string mac, byte[] packet)
        {
            awaitedSetting = new BoardBroadcastSettings(packet);
            settingAcknowledged.Reset();
            try
            {
                messanger.sendMessage(BOARD_PORT, packet);
                for (int i = 0; i < ACKNOWLEDGE_TRIES; i++)
                {
                    messanger.sendMessage(BOARD_PORT, "FIND-M-" + mac);
                    if (settingAcknowledged.WaitOne(1000))
                        return true;
                }
                return false;
            }
            finally
            {
                awaitedSetting = null;
            }
        }

        public void Dispose()
        {
            searching = false;
            messanger.Dispose();
        }
    }
}
