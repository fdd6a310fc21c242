/*
 * Plays or stops RTSP URLs on numbered screens, optionally with a path, and reports how many
 * players exist.
 */
using System;

namespace Pelledor.DigitalIntercomCSharpLib.ProductDigitalIntercom
{
    public interface IRTSPClientGUI
    {
        void PlayAV(String url, int screenNum);
        void PlayAV(String url, String path, int screenNum);
        void StopURL(int screenNum);
        int RtspPlayersCount { get;}
    }
}
