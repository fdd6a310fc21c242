using System.Xml;
using DigitalIntercomLib.Units;

namespace DigitalIntercomLib
{
    /// <summary>
    /// An apartment: its units, its resident and the front door units, cameras and relays linked to
    /// it. It is a call target for front door buttons.
    /// </summary>
    public class Apartment : DigitalIntercomUnitContainer<ApartmentUnit>
    {
        /// <summary>
        /// An apartment holds at most this many units, the ids 0 to 3 its units call each other by.
        /// </summary>
        private const int MAX_UNITS = 4;

        public Apartment()
        {
            ResidentFirstName = "";
            ResidentLastName = "";
        }

        public string ResidentFirstName { get; set; }
        public string ResidentLastName { get; set; }
        public Floor Floor { get; set; }

        /// <summary>
        /// The apartment's position across the floors of its building, the index FDU buttons store.
        /// </summary>
        public int BuildingIndexNo
        {
            get { return Floor.Building.IndexOfApartment(this); }
        }

        /// <summary>
        /// The apartment's number in the address book: its position across all the buildings of the
        /// compound, counted from 1, since the guard is 0.
        /// </summary>
        public int UniqueAddressBookButtonID
        {
            get
            {
                Building building = Floor.Building;
                int id = BuildingIndexNo + 1;
                for (int i = 0; i < building.Root.IndexOf(building); i++)
                    id += building.Root[i].ApartmentsCount;
                return id;
            }
        }

        public override int UniqueID
        {
            get { return UniqueAddressBookButtonID; }
        }

        public bool isInsertable(ApartmentUnit unit)
        {
            return Count < MAX_UNITS;
        }

        public override void ReadFromXMLNode(XmlNode node)
        {
            Label = (node.Attributes["Label"] != null) ? node.Attributes["Label"].Value : "";
            ResidentFirstName = (node.Attributes["ResidentFirstName"] != null) ? node.Attributes["ResidentFirstName"].Value : "";
            ResidentLastName = (node.Attributes["ResidentLastName"] != null) ? node.Attributes["ResidentLastName"].Value : "";
            foreach (XmlNode n in node.ChildNodes)
            {
                ApartmentUnit u;
                switch (n.Name)
                {
                    case "ApartmentUnit": u = new ApartmentUnit(); break;
                    case "MasterChorus": u = new MasterChorus(); break;
                    case "PhoneUnit": u = new PhoneUnit(); break;
                    case "HandFreeUnit": u = new HandFreeUnit(); break;
                    default: continue;
                }
                u.ReadFromXMLNode(n);
                u.Apartment = this;
                Add(u);
            }
            // The linked cameras, relays and front door units are read by the base.
            base.ReadFromXMLNode(node);
        }

        public override void WriteXml(XmlWriter writer)
        {
            // Attributes go before the base writes the label and the child elements.
            writer.WriteAttributeString("ResidentFirstName", ResidentFirstName);
            writer.WriteAttributeString("ResidentLastName", ResidentLastName);
            base.WriteXml(writer);
        }
    }
}
