/*
 * Base for compound-level containers that hold a main list of T plus side collections of front
 * doors, guards, cameras and relays. The Root setter pushes the compound into every side
 * collection. Lookup, removal, reading and writing go through the main list first and then the
 * side collections in a fixed order. ItemAtIndex flattens all five into one index in that order.
 */
using System;
using System.Linq;
using System.Xml;
using Pelledor.CSharpCommon;
namespace DigitalIntercomLib
{
    public class FrontDoorContainer<T> : CompoundContainer<T, Compound>
        where T : class, IXmlNodeInitializer, ILabel, IObjectsIndex, new()
    {
        public CompoundContainer<FrontDoor, Compound> FrontDoors { get; private set; }
        public CompoundContainer<Guard, Compound> Guards { get; private set; }
        public CompoundContainer<Cameras, Compound> Cameras { get; private set; }
        public CompoundContainer<Relays, Compound> Relays { get; private set; }
        public FrontDoorContainer()
		{
            Guards = new CompoundContainer<Guard, Compound>();
            FrontDoors = new CompoundContainer<FrontDoor, Compound>();
            Cameras = new CompoundContainer<Cameras,Compound>();
            Relays = new CompoundContainer<Relays,Compound>();
        }

        public override Compound Root
        {
            get
            {
                return base.Root;
            }
            set
            {
                // Each side collection holds its own Root, so all four are set together with the
                // base.
                base.Root = value;
                Guards.Root = value;
                FrontDoors.Root = value;
                Cameras.Root = value;
                Relays.Root = value;
            }
        }

        public Guard addGuard()
        {
            Guard res = new Guard();
            // Every new guard gets the same translated label with no number, unlike floors and
            // apartments.
            res.Label= Singleton<LanguageManager>.Instance["Guard"];
            // The as-cast gives null when this container is not itself a Compound.
            res.Root = (object)this as Compound;
            Guards.Add(res);
            return res;
        }

        public Cameras addCameras()
        {
            Cameras res = new Cameras();
            res.Label = Singleton<LanguageManager>.Instance["Cameras"];
            Cameras.Add(res);
            return res;
        }

        public Relays addRelays()
        {
            Relays res = new Relays();
            res.Label = Singleton<LanguageManager>.Instance["Relays"];
            Relays.Add(res);
            return res;
        }


        public FrontDoor addFrontDoor()
        {
            FrontDoor res = new FrontDoor();
            res.Label = Singleton<LanguageManager>.Instance["FrontDoor"];
            FrontDoors.Add(res);
            return res;
        }

        public FrontDoor FrontDoorAtIndex(int idx)
        {
            return FrontDoors[idx];
        }

        public Guard GuardAtIndex(int idx)
        {
            return Guards[idx];
        }
        public int CountAllItems
        {
            get
            {
                // Matches the ranges walked by ItemAtIndex.
                return Count + FrontDoors.Count + Guards.Count + Cameras.Count + Relays.Count;
            }
        }

        public object ItemAtIndex(int idx)
        {
            // Each range is tested, then subtracted. With 2 main items, 1 front door and 1 guard,
            // index 3 becomes 1, then 0, and returns Guards[0]; an index past all five ranges
            // returns null.
            if ( idx < Count)
                return this[idx];
            idx -= Count;
            if (idx < FrontDoors.Count)
                return FrontDoors[idx];
            idx -= FrontDoors.Count;
            if (idx < Guards.Count)
                return Guards[idx];
            idx -= Guards.Count;
            if (idx < Cameras.Count)
                return Cameras[idx];
            idx -= Cameras.Count;
            if (idx < Relays.Count)
                return Relays[idx];
            return null;
        }

        public override object GetObjectByName(string name)
        {
            // Searches in the same order as ItemAtIndex, so on duplicate names the main list wins,
            // then front doors, guards, cameras and relays.
            object res = base.GetObjectByName(name);
            if (res != null)
                return res;
            res = FrontDoors.GetObjectByName(name);
            if (res != null)
                return res;
            res = Guards.GetObjectByName(name);
            if (res != null)
                return res;
            res = Cameras.GetObjectByName(name);
            if (res != null)
                return res;
            res = Relays.GetObjectByName(name);
            if (res != null)
                return res;
            return null;
        }

        public override bool RemoveObject(object obj)
        {
            // The || chain stops at the first collection that removes the object; later
            // collections are not tried once one succeeds.
            bool b =  base.RemoveObject(obj) ||
            Guards.RemoveObject(obj) ||
            FrontDoors.RemoveObject(obj) ||
            Cameras.RemoveObject(obj) ||
            Relays.RemoveObject(obj);
            if (b)
            {
                base.RemoveObject(obj);
            }
            // When the removed object is a callable container such as an apartment or guard, every
            // front door also drops the buttons bound to it.
            if(b && obj is ICallableUnitsContainer)
            {
                foreach (FrontDoor fd in FrontDoors)
                    fd.RemoveObject(obj);
            }
            return b;
            

        }

        /// <summary>
        /// Goes through every unit of every front door and asks it to resolve its pending apartment
        /// reference.
        /// </summary>
        internal void assignFDUButtons()
        {
            for (int i = 0; i < FrontDoors.Count; i++)
            {
                for (int j = 0; j < FrontDoors[i].Count; j++)
                    FrontDoors[i][j].assignUnknownApartment();
            }
        }

        public override void ReadFromXMLNode(XmlNode node)
        {
                base.ReadFromXMLNode(node);
                // The same node is handed to the main list and then to each side collection in
                // turn.
                FrontDoors.ReadFromXMLNode(node);
                Guards.ReadFromXMLNode(node);
                Cameras.ReadFromXMLNode(node);
                Relays.ReadFromXMLNode(node);
        }
        public override void WriteXml(XmlWriter writer)
        {
                base.WriteXml(writer);
                for (int i = 0; i < FrontDoors.Count; i++)
                {
                    // Each child is wrapped in an element named after its runtime type, such as
                    // FrontDoor or Guard. Side collections are written after the main list, in the
                    // same order they are read.
                    writer.WriteStartElement(FrontDoors[i].GetType().Name);
                    FrontDoors[i].WriteXml(writer);
                    writer.WriteFullEndElement();
                }
                 for (int i = 0; i < Guards.Count; i++)
                {
                    writer.WriteStartElement(Guards[i].GetType().Name);
                    Guards[i].WriteXml(writer);
                    writer.WriteFullEndElement();
                }
                
                for (int i = 0; i < Cameras.Count; i++)
                {
                    writer.WriteStartElement(Cameras[i].GetType().Name);
                    Cameras[i].WriteXml(writer);
                    writer.WriteFullEndElement();
                }

                for (int i = 0; i < Relays.Count; i++)
                {
                    writer.WriteStartElement(Relays[i].GetType().Name);
                    Relays[i].WriteXml(writer);
                    writer.WriteFullEndElement();
                }
        }
    }
}
