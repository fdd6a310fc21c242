/*
 * Base for containers of intercom units that also keep four cross-reference lists: callable
 * containers keyed by label, cameras and relays keyed by MAC in sorted lists, and front door units
 * keyed by MAC in a dictionary. When loaded from XML, only the keys are stored, with null values,
 * and an unknown flag is set. Each list is resolved lazily before counts or items are read, by
 * looking every key up through Root.GetObjectByName. RemoveObject forces the camera, relay and
 * front door lists to be resolved again, so entries that no longer resolve drop out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Pelledor.CSharpCommon;
using DigitalIntercomLib.Units;
namespace DigitalIntercomLib
{
    public abstract class DigitalIntercomUnitContainer<T> : Units.UnitsContainer<T>, ICallableUnitsContainer where T : Units.DigitalIntercomUnit, new()
    {
        public abstract int UniqueID
        { 
            get;
        }
        #region Callable units
        bool unknownApartments = false;
        /// <summary>
        /// Apartments and guards share this list, keyed by label, so an apartment and a guard with
        /// the same label replace each other.
        /// </summary>
        SortedList<string, ICallableUnitsContainer> outercoms = new SortedList<string, ICallableUnitsContainer>();
        public void AddApartment (Apartment apt)
        {
            // Re-adding under an existing label replaces the earlier entry instead of throwing, as
            // SortedList.Add would on a duplicate key.
            if (outercoms.ContainsKey(apt.Label))
                outercoms.Remove(apt.Label);
            outercoms.Add(apt.Label, apt);
        }
        public void AddGuard(Guard guard)
        {
            if (outercoms.ContainsKey(guard.Label))
                outercoms.Remove(guard.Label);
            outercoms.Add(guard.Label,guard);   
        }
        private void assignUnknownApartments()
        {
            if (!unknownApartments)
                return;
            // Builds a new list from the lookups: keys that resolve keep the live object, and keys
            // with no match are dropped.
            SortedList<string,ICallableUnitsContainer> tmp = new SortedList<string,ICallableUnitsContainer>(); 
            DigitalIntercomUnitContainer<T> apt;
            foreach (KeyValuePair<string, ICallableUnitsContainer> kvp in outercoms)
            {
                apt = (DigitalIntercomUnitContainer<T>)Root.GetObjectByName(kvp.Key);
                if (apt != null)
                    tmp.Add(apt.Label, apt);
            }
            outercoms = tmp;
            unknownApartments = false;
        }

        #endregion
        #region Cameras
        bool unknownCameras = false;
        SortedList<string, DigitalIntercomUnit> cameras = new SortedList<string, DigitalIntercomUnit>();
        public void AddCamera(DigitalIntercomUnit unit)
        {
            // Checks the exact runtime type, so a front door unit may also be registered as a
            // camera, while any other type, subclasses included, is rejected.
            if (unit.GetType() != typeof(CameraUnit) && unit.GetType() != typeof(FrontDoorUnit))
            {
                throw new ArgumentException("Invalid type of unit");
            }
            if (cameras.ContainsKey(unit.Mac))
                cameras.Remove(unit.Mac);
            cameras.Add(unit.Mac, unit);
        }
        private void assignUnknownCameras()
        {
            if (!unknownCameras)
                return;
            SortedList<string, DigitalIntercomUnit> tmp = new SortedList<string, DigitalIntercomUnit>();
            DigitalIntercomUnit unit;
            foreach (KeyValuePair<string, DigitalIntercomUnit> kvp in cameras)
            {
                // The result is re-keyed by its own Mac, so the new key comes from the live unit
                // rather than from the stored string.
                unit = (DigitalIntercomUnit)Root.GetObjectByName(kvp.Key);
                if (unit != null)
                    tmp.Add(unit.Mac, unit);
            }
            cameras = tmp;
            unknownCameras = false;
        }
        #endregion
        #region Relays
        bool unknownRelays = false;
        SortedList<string, RelayUnit> relays = new SortedList<string, RelayUnit>();

        public void AddRelay(RelayUnit relayUnit)
        {
            if (relays.ContainsKey(relayUnit.Mac))
                relays.Remove(relayUnit.Mac);
            relays.Add(relayUnit.Mac, relayUnit);
        }
        private void assignUnknownRelays()
        {
            if (!unknownRelays)
                return;
            SortedList<string, RelayUnit> tmp = new SortedList<string, RelayUnit>(); 
            RelayUnit relay;
            foreach (KeyValuePair<string, RelayUnit> kvp in relays)
            {
                relay = (RelayUnit)Root.GetObjectByName(kvp.Key);
                if (relay != null)
                {
                    tmp.Add(relay.Mac, relay);
                } 
            }
            relays = tmp;
            unknownRelays = false;
        }
        #endregion
        #region FDUs
        bool unknownFdus = false;
        /// <summary>
        /// Unlike the other lists this is an unsorted Dictionary, so the order in UnitAtIndex
        /// follows its enumeration order, not key order.
        /// </summary>
        IDictionary<string, FrontDoorUnit> fdus = new Dictionary<string, FrontDoorUnit>();
        public void AddFrontDoorUnit(FrontDoorUnit unit)
        {
            // Pending entries are resolved before the new unit is stored, so the pending lookup
            // pass does not include it.
            assignUnknownFdus();
            if (fdus.ContainsKey(unit.Mac))
                fdus.Remove(unit.Mac);
            fdus.Add(unit.Mac, unit);
        }
        private void assignUnknownFdus()
        {
            if (!unknownFdus)
                return;
            IDictionary<string, FrontDoorUnit> tmp = new Dictionary<string, FrontDoorUnit>();
            FrontDoorUnit fdu;
            foreach (KeyValuePair<string, FrontDoorUnit> kvp in fdus)
            { 
                fdu = (FrontDoorUnit)Root.GetObjectByName(kvp.Key);
                if (fdu != null)
                    tmp.Add(fdu.Mac, fdu);
            }
            fdus = tmp;
            unknownFdus = false;
        }
        #endregion
        public override bool RemoveObject(object obj)
        {
            // After any removal, all three MAC lists are marked unknown and rebuilt at once,
            // dropping every entry whose MAC no longer resolves from Root. The callable list is
            // not rebuilt here.
            bool res = base.RemoveObject(obj);
            unknownFdus = true;
            assignUnknownFdus();
            unknownCameras = true;
            assignUnknownCameras();
            unknownRelays = true;
            assignUnknownRelays();
            return res;
        }
        #region WriteXml
        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            writer.WriteStartElement("Cameras");
            for (int i = 0; i < cameras.Count; i++)
            {
                writer.WriteStartElement("cam");
                writer.WriteAttributeString("mac", cameras.Keys[i]);
                // Values are null while the list is unresolved, so the IP attribute is written
                // only after resolution; the MAC is written in every case.
                if (!unknownCameras)
                    writer.WriteAttributeString("IP", cameras.Values[i].IP);
                writer.WriteEndElement();
            }
            // WriteFullEndElement writes an explicit closing tag even when the list is empty.
            writer.WriteFullEndElement();

            writer.WriteStartElement("Relays");
            for (int i = 0; i < relays.Count; i++)
            {
                writer.WriteStartElement("reu");
                writer.WriteAttributeString("mac", relays.Keys[i]);
                if (!unknownRelays)
                    writer.WriteAttributeString("IP", relays.Values[i].IP);
                writer.WriteEndElement();
            }
            writer.WriteFullEndElement();
            writer.WriteStartElement("FrontDoorUnits");
            foreach (KeyValuePair<string, FrontDoorUnit> kvp in fdus)
            {
                writer.WriteStartElement("Fdu");
                writer.WriteAttributeString("mac", kvp.Key);

                if (!unknownFdus)
                    writer.WriteAttributeString("IP", kvp.Value.IP);
                writer.WriteEndElement();
            }
            writer.WriteFullEndElement();

           

        }
        #endregion
        #region ReadXml
        public override void ReadFromXMLNode(XmlNode node)
        {
            // Only the Cameras, Relays and FrontDoorUnits children are read here; other child
            // nodes are left to the derived class. Each entry's mac attribute becomes a key with a
            // null value, to be resolved on first use.
            foreach (XmlNode n in node.ChildNodes)
            {
                if (n.Name == "Cameras")
                {
                    foreach (XmlNode xn in n.ChildNodes)
                    {
                        cameras.Add(xn.Attributes["mac"].Value,null);
                    }
                    unknownCameras = true;
                    continue;
                }
                if (n.Name == "Relays")
                {
                    foreach (XmlNode xn in n.ChildNodes)
                    {
                        relays.Add(xn.Attributes["mac"].Value, null);
                    }
                    unknownRelays = true;
                    continue;
                }
                if (n.Name == "FrontDoorUnits")
                {
                    foreach (XmlNode xn in n.ChildNodes)
                    {
                        fdus.Add(xn.Attributes["mac"].Value, null);
                    }
                    unknownFdus = true;
                    continue;
                }
            }
        }
        #endregion

        #region ICallableUnitsContainer Members



        public int UnitCount(Type t)
        {
            // Each branch resolves its list before counting, so the count leaves out keys that no
            // longer match. FrontDoor and FrontDoorUnit share the front door list, Apartment and
            // Guard share the callable list, and any other type gives -1.
            if (t == typeof(RelayUnit))
            {
                assignUnknownRelays();
                return relays.Count;
            }
            if (t == typeof(FrontDoorUnit) || t == typeof(FrontDoor))
            {
                assignUnknownFdus();
                return fdus.Count;
            }
            if (t == typeof(CameraUnit))
            {
                assignUnknownCameras();
                return cameras.Count;
            }
            if (t == typeof(Apartment) || t == typeof(Guard))
            {
                assignUnknownApartments();
                return outercoms.Count;
            }
            return -1;
        }

        /// <summary>
        /// The index is checked against the count UnitCount gives after resolving, since resolving
        /// can shrink the list.
        /// </summary>
        public object UnitAtIndex(Type t, int i)
        {
            if (t == typeof(RelayUnit) && i < UnitCount(t))
            {
                assignUnknownRelays();
                return relays.Values[i];
            }
            if ((t == typeof(FrontDoorUnit) || t == typeof(FrontDoor))
                 && i < UnitCount(t))
            {
                assignUnknownFdus();
                // The dictionary values are copied to a new list on each call so they can be
                // indexed.
                return fdus.Values.ToList()[i];
            }
            if (t==typeof(CameraUnit) && i < UnitCount(t))
            {
                assignUnknownCameras();
                return cameras.Values[i];
            }
            if ((t == typeof(Apartment) || t == typeof(Guard)
                ) && i < UnitCount(t))
            {
                assignUnknownApartments();
                return outercoms.Values[i];
            }
            return null;
        }

        /// <summary>
        /// Removes by MAC from the list that matches the unit's exact type. A front door unit is
        /// also removed from the camera list, since AddCamera accepts it there. Any other type
        /// returns false.
        /// </summary>
        public bool RemoveUnit(DigitalIntercomUnit unit)
        {
            Type type = unit.GetType();
            if (type == typeof(RelayUnit))
            {
                return relays.Remove(unit.Mac);
            }
            if (type == typeof(CameraUnit))
            {
                return cameras.Remove(unit.Mac);
            }
            if (type == typeof(FrontDoorUnit))
            {
                if (cameras.ContainsKey(unit.Mac))
                    cameras.Remove(unit.Mac);
                return fdus.Remove(unit.Mac);
            }
            return false;
        }
        #endregion
        #region IConfigurable Members

        public void DownloadConfigurationBegin(IProgress progress)
        {
            for (int i = 0; i < Count; i++)
                this[i].DownloadConfigurationBegin(progress);
        }

        public bool DownloadConfigurationEnd()
        {
            bool res = true;
            // The non-short-circuit & makes every child's DownloadConfigurationEnd run even after
            // one returns false. The result is true only if all return true, and true when there
            // are no children.
            for (int i = 0; i < Count; i++)
                res = res & this[i].DownloadConfigurationEnd();
            return res;
        }

        #endregion
    }
}
