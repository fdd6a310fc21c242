using System;
using System.Collections.Generic;
using Pelledor.CSharpCommon;

namespace DigitalIntercomLib
{
    /**
     * <summary>
     * Abstract class for creating container for various types of units.
     * </summary>
     * <param>
     * <typeparam name="T"> the type of the unit </typeparam>
     * </param>
     */
    public abstract class ContainerBase<T> : List<T>, IXmlNodeInitializer, ILabel, IObjectsIndex
        where T : IXmlNodeInitializer, ILabel, new()
    {
        private string label;

        public abstract object GetObjectByName(string name);
        public abstract bool RemoveObject(object obj);

        public ContainerBase()
        {}

        public virtual string Label
        {
            get { return label; }
            set { label = value; }
        }

        public override string ToString()
        {
            return label;
        }

        public virtual void ReadFromXMLNode(System.Xml.XmlNode node)
        {
            // A missing Label attribute leaves the label empty rather than null, so ToString never
            // returns null after a read.
            label = (node.Attributes["Label"] == null) ? "" : node.Attributes["Label"].Value;

            T t;

            t = new T();
            // A throwaway instance supplies the runtime type name, which is the element name the
            // children are matched against.
            Type type = t.GetType();

            // Only direct children named after the runtime type of T are read; other child
            // elements are ignored.
            System.Xml.XmlNodeList nodeList = node.SelectNodes("child::"+type.Name);
            foreach (System.Xml.XmlNode child in nodeList)
            {
                // Each child gets a fresh instance so no two entries in the list share state.
                t = new T();
                t.ReadFromXMLNode(child);
                this.Add(t);
            }
        }

        public virtual void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteAttributeString("Label", label);

            for (int i = 0; i < this.Count; i++)
            {
                // The element name is the runtime type name, matching what ReadFromXMLNode
                // selects, so a write followed by a read round-trips.
                writer.WriteStartElement(this[i].GetType().Name);
                this[i].WriteXml(writer);
                writer.WriteFullEndElement();
            }
        }
    }

    /**
     * <summary>
     * Abstract class for creating container for various types of units with the Root property for accessing some
     * data.
     * </summary>
     * <param>
     * <typeparam name="T"> the type of the unit </typeparam>
     *  <typeparam name="R"> the type of the Root </typeparam>
     * </param>
     */
    public abstract class ContainerBaseWithRoot<T, R> : ContainerBase<T>, IRootAccessable<R>
        where T : IXmlNodeInitializer, ILabel, new()
    {
        private R root;

        public virtual R Root
        {
            get
            {
                return root;
            }
            set
            {
                root = value;
                // Only units present at assignment time receive the root; units added afterwards
                // must be given it separately.
                for (int i = 0; i < this.Count; i++)
                {
                    IRootAccessable<R> p = this[i] as IRootAccessable<R>;
                    if(p != null)
                        p.Root = value;
                }
            }
        }
    }
}
