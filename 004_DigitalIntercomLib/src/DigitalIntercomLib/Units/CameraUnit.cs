/*
 * A camera unit differs from its base only in its stream name: each constructor passes a board, an
 * address or the "CU" tag to the base, then sets "video".
 */
using System;
using Pelledor.BoardsManager;

namespace DigitalIntercomLib.Units
{
    public class CameraUnit : DigitalIntercomUnit
    {
        public CameraUnit(RemotableIPBoard board) : base(board)
        {
            rtspStreamName = "video";
        }
        public CameraUnit() : base("CU")
        {
            rtspStreamName = "video";
        }

        public CameraUnit(String ip) : base(ip, "CU")
        {
            rtspStreamName = "video";
        }
    }
}
