using System;
using DigitalIntercomLib.Units;

namespace Pelledor.DigitalIntercomCSharpLib.ProductDigitalIntercom
{
    /// <summary>
    /// The other side of a call: its IP, its unit in the product's lists (null when none has this
    /// IP), and for an incoming call the id and the kind of board it calls from.
    /// </summary>
    public class Caller
    {
        public String IP { get; set; }
        public DigitalIntercomUnit Unit { get; set; }
        public int ID { get; set; }
        public BoardType_E BoardType { get; set; }
    }
}
