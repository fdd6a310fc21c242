/*
 * Guard station container whose UniqueID is fixed at 0. It loads its GuardUnit children from XML
 * before the base reads its camera, relay and front door lists.
 */
using System.Xml;
using Pelledor.CSharpCommon;
namespace DigitalIntercomLib
{
    public class Guard : DigitalIntercomUnitContainer<DigitalIntercomLib.Units.GuardUnit>
    {
        public Guard()
        {
        }

        public override int UniqueID
        {
            get { return 0; }
        }

        public override void  ReadFromXMLNode(System.Xml.XmlNode node)
        {
            // A missing Label attribute gives an empty label; child nodes other than GuardUnit are
            // skipped here.
            Label = (node.Attributes["Label"] != null) ? node.Attributes["Label"].Value : "";
            foreach (XmlNode n in node.ChildNodes)
            {
                DigitalIntercomLib.Units.GuardUnit u = (n.Name == "GuardUnit") ? new Units.GuardUnit() : null;
                if (u == null)
                    continue;
                u.ReadFromXMLNode(n);
                Add(u);
            }
            base.ReadFromXMLNode(node);

        }
    }
}
