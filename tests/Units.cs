using System.Xml;
using DigitalIntercomLib;
using DigitalIntercomLib.Units;
using Pelledor.CSharpCommon;

namespace Tests
{
    /// <summary>
    /// Units as a saved project holds them: made from an element with their MAC and IP.
    /// </summary>
    static class Units
    {
        public static T Read<T>(string xml) where T : DigitalIntercomUnit, new()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            T unit = new T();
            unit.ReadFromXMLNode(doc.DocumentElement);
            return unit;
        }

        /// <summary>
        /// A building with a floor and an apartment added to the compound, as the tree's menus add
        /// them.
        /// </summary>
        public static Apartment NewApartment(Compound compound)
        {
            Building building = new Building();
            compound.AddBuilding(building);
            Floor floor = new Floor();
            building.addFloor(floor);
            return building.AddNewApartment(floor);
        }

        public static T Make<T>(string mac, string ip) where T : DigitalIntercomUnit, new()
        {
            return Read<T>(string.Format("<{0} Mac=\"{1}\" IP=\"{2}\"/>", typeof(T).Name, mac, ip));
        }
    }

    /// <summary>
    /// Keeps what a long task reports.
    /// </summary>
    class Progress : IProgress
    {
        public int Value { get; set; }
        public int Max { get; set; }
        public bool Done;
        public void OnProcessDone() { Done = true; }
    }
}
