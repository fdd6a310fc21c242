/*
 * Extends the RTSP player contract with ringing from a file for a duration, stopping the ring,
 * muting audio and assigning a caller to a screen.
 */
using System;
using DigitalIntercomLib.Units;

namespace Pelledor.DigitalIntercomCSharpLib.ProductDigitalIntercom
{
    public interface IDigitalIntercomGUI : IRTSPClientGUI
    {
        void Ring(String ringFileName, int duration);
        void StopRing();
        void MuteAudioOut(bool mute);
        void SetCaller(int screenNum, DigitalIntercomUnit unit);
    }    
}
