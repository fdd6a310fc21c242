/*
 * Plays RTSP streams and recordings on numbered screens of a GUI. While a screen plays, a
 * per-screen timer calls sendRRToServer for the unit played most recently. The timer array is
 * sized from the GUI's player count, so screenNum must lie within it.
 */
using System;
using System.Threading;
using Pelledor.CSharpCommon;
namespace Pelledor.DigitalIntercomCSharpLib.ProductDigitalIntercom
{
    public class FilterRTSPClient
    {
        IRTSPClientGUI gui;
        Timer[] sendRRTimers; 
        public FilterRTSPClient(IRTSPClientGUI gui)
        {
            this.gui = gui;
            sendRRTimers = new Timer[gui.RtspPlayersCount];


        }
        public void PlayURL(string ip, string port, string streamName)
        {
            PlayURL(String.Format("rtsp://{0}:{1}/{2}",ip,port,streamName));
        }
        public void PlayURL(string ip, string port, string streamName,int screenNum)
        {
            PlayURL(String.Format("rtsp://{0}:{1}/{2}", ip, port, streamName),screenNum);
        }

        public void PlayRecord(string recordFileName)
        {
            // Plays on screen 0 without starting a timer.
            gui.PlayAV(recordFileName,0);
        }
        public void PlayURL(string url, int screenNum)
        {
            gui.PlayAV(url, screenNum);
            TimerCallback tm = new TimerCallback(sendRRToServer);
            // Starts at once and repeats every 5000 ms. A timer already on this screen is disposed
            // before it is replaced.
            if (sendRRTimers[screenNum] != null) sendRRTimers[screenNum].Dispose();
            sendRRTimers[screenNum] = new Timer(tm, this, 0, 5000);
        }

        public void PlayURL(string url)
        {
            PlayURL(url, 0);
        }



        public void RecordURL(string url, string fileName, int screenNum)
        {
            gui.PlayAV(url, fileName, screenNum);
            TimerCallback tm = new TimerCallback(sendRRToServer);
            if (sendRRTimers[screenNum] != null) sendRRTimers[screenNum].Dispose();
            sendRRTimers[screenNum] = new Timer(tm, this, 0, 5000);
        }

        public void sendRRToServer(object obj)
        {
            // Every timer calls this one method and reads the shared unit field, so all screens
            // report for the unit last passed to PlayUnit, sending the local NetworkConfig IP.
            // Nothing is sent until PlayUnit has run.
            if (unit != null)
                unit.sendRRToServer(Singleton<Pelledor.CSharpCommon.NetworkConfig>.Instance.IP);
        }

        public void StopURL(int screenNum)
        {
            gui.StopURL(screenNum);
            // Stopping a screen that has no timer only stops playback.
            if(sendRRTimers[screenNum] != null)
            {
                sendRRTimers[screenNum].Dispose();
                sendRRTimers[screenNum] = null;
            }
        }


        DigitalIntercomLib.Units.DigitalIntercomUnit unit;

        public void PlayUnit(DigitalIntercomLib.Units.DigitalIntercomUnit unit, int screenNum)
        {
            // The unit is stored before playback starts, because the timer's first tick fires at
            // once and reads it.
            this.unit = unit;
            PlayURL(unit.RtspStreamUrl, screenNum);
        }
    }
}
