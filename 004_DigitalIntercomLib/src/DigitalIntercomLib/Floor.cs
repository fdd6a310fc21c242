using System.Xml;

namespace DigitalIntercomLib
{
    /// <summary>
    /// A floor of a building, holding its apartments.
    /// </summary>
    public class Floor : CompoundContainer<Apartment, Compound>
    {
        public Floor()
        {
        }

        public Building Building { get; set; }

        /// <summary>
        /// The floor's position in its building, the index FDU buttons store.
        /// </summary>
        public int BuildingIndexNo
        {
            get { return Building.IndexOf(this); }
        }

        public override void ReadFromXMLNode(XmlNode node)
        {
            // Apartments read from XML get their back-reference to the floor here.
            base.ReadFromXMLNode(node);
            foreach (Apartment apartment in this)
                apartment.Floor = this;
        }
    }
}
