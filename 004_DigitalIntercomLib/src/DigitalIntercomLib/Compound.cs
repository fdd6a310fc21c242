/*
 * Models the whole site as a root container of buildings and stores it as XML. Save and Create use
 * XmlSerializer, which calls this class's ReadXml and WriteXml. ReadXml fills the tree through
 * ReadFromXMLNode and then assigns front-door buttons for the compound and for each building.
 * AddBuilding attaches and labels new buildings, and updateAllUnitsDateTime sends the clock to the
 * units four index levels down.
 */
using System.IO;
using System.Xml;
using Pelledor.CSharpCommon;
using System.Xml.Serialization;
using System.Xml.Schema;
using System;
using DigitalIntercomLib.Units;

namespace DigitalIntercomLib
{
    public class Compound : FrontDoorContainer<Building>, IXmlSerializable, IXmlNodeInitializer
    {
        private const string BUILDING = "Building";

        public Compound()
        {
            // Root points at the compound itself, and AddBuilding hands this same object to each
            // building.
            Root = this;
        }

        public void Save(string filename)
        {

            XmlSerializer xmlser = new XmlSerializer(typeof(Compound));
            TextWriter writer = new StreamWriter(filename);
            xmlser.Serialize(writer, this);
            writer.Close();
        }

        public static Compound Create(string filename)
        {
            Compound ret = null;
            XmlSerializer xmlser = new XmlSerializer(typeof(Compound));
            // The StreamReader is built outside the try, so a missing file throws to the caller
            // instead of returning null.
            TextReader reader = new StreamReader(filename);
            try
            {
                // A read or parse failure is printed to the console and not rethrown, so the
                // caller gets null.
                ret = (Compound)xmlser.Deserialize(reader);
                // Assigns Root to itself so that its setter runs on the freshly read object.
                ret.Root = ret.Root;
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.Message);
                System.Console.WriteLine(e.StackTrace);
                // An exception may have no inner exception, for example when the file's root
                // element is not a Compound; then these lines print empty lines.
                System.Console.WriteLine(e.InnerException?.Message);
                System.Console.WriteLine(e.InnerException?.StackTrace);
            }
            finally
            {
                reader.Close();
            }
            return ret;
        }

        public void AddBuilding(Building building)
        {
            base.Add(building);
            LanguageManager lmgr = Singleton<LanguageManager>.Instance;
            building.Root = this;
            // Count already includes the new building, so adding one to a compound of two labels
            // it with the localized Building text followed by 3.
            building.Label = lmgr[BUILDING] + Count;
        }

        public void updateAllUnitsDateTime()
        {
            {
                // The indexes step through building, floor, apartment and unit. Connect runs first
                // because sendUpdateCurrentDateTime sends nothing unless the unit is connected.
                for (int i = 0; i < Count; i++)
                {
                    for (int j = 0; j < this[i].Count; j++)
                    {
                        for (int k = 0; k < this[i][j].Count; k++)
                        {
                            for (int l = 0; l < this[i][j][k].Count; l++)
                            {
                                this[i][j][k][l].Connect();
                                this[i][j][k][l].sendUpdateCurrentDateTime();
                            }
                        }
                    }
                }

            }
        }

        public XmlSchema GetSchema()
        {
            // Returning no schema is allowed by IXmlSerializable.
            return null;
        }

        public virtual void ReadXml(XmlReader reader)
        {
            XmlDocument doc = new XmlDocument();
            // ReadOuterXml consumes the whole element, so the reader ends up past it as
            // XmlSerializer expects.
            String outerXml = reader.ReadOuterXml();
            doc.LoadXml(outerXml);
            ReadFromXMLNode(doc.FirstChild);
            Root = Root;

            /* assign FDU buttons */
            assignFDUButtons();
            // Buttons are assigned only after ReadFromXMLNode has filled the buildings and Root
            // has been set.
            for (int i = 0; i < Count; ++i)
                this[i].assignFDUButtons();

        }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
        }
    }
}
