/*
 * Abstract base for one named unit of product configuration. The constructor takes the owning
 * product's logger and registers the instance with that product, so a subclass can be found by
 * name as soon as it is built. The overloads that take a connection forward to the one-argument
 * getConfig and setConfig, which do nothing unless a subclass overrides them.
 */
using System;
using System.Xml;
using Pelledor.CSharpCommon.Loggers;
using Pelledor.CSharpCommon;

namespace ElteDor.Infrastructure.CSharpProductFeatures
{
    public abstract class Feature : IDisposable
    {
        protected int error_code = 1;

        public bool SaveMe { get; private set; }
        protected Product product;
        protected ILogger loger;

        protected Feature(string name, Product product)
        {
            this.loger = product != null ? product.Loger : null;
            this.Name = name;
            this.product = product;
            // With a null product the feature keeps a null logger and is never registered, so
            // getFeature on any product cannot find it.
            if (product != null)
                product.addFeature(this);
        }

        public virtual void getConfig(XmlNode xmlNode)
        {
        }

        public virtual void setConfig(XmlNode xmlNode)
        {
        }

        public virtual void getConfig(XmlNode xmlNode, TCPConnection connection)
        {
            getConfig(xmlNode);
        }

        public virtual void setConfig(XmlNode xmlNode, TCPConnection connection)
        {
            setConfig(xmlNode);
        }
        public string Name { get; set; }

        public virtual void Dispose()
        {
        }
    }
}
