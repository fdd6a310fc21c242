using System;
using System.Collections.Generic;
using System.Xml;

namespace Pelledor.DigitalIntercomCSharpLib.ProductDigitalIntercom
{
    /// <summary>
    /// The settings for the board's RTSP server, a program of its own that streams the board's
    /// audio and video: each RtspServer element's attributes are kept by name, a later value
    /// replacing an earlier one.
    /// </summary>
    public class RtspServer
    {
        public Dictionary<String, String> Settings { get; private set; }

        public RtspServer()
        {
            Settings = new Dictionary<String, String>();
        }

        public void setConfig(XmlNode node)
        {
            foreach (XmlAttribute attribute in node.Attributes)
                Settings[attribute.Name] = attribute.Value;
        }
    }
}
