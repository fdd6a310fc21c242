using System;
using System.Xml;
using Pelledor.CSharpCommon;
using Pelledor.CSharpCommon.Loggers;

namespace ElteDor.Infrastructure.CSharpProductFeatures.Example
{
    /// <summary>
    /// A feature that keeps one value: get fills the element's value attribute, set stores it.
    /// </summary>
    class ValueFeature : Feature
    {
        private string value = "";

        public ValueFeature(string name, Product product)
            : base(name, product)
        {
        }

        public override void getConfig(XmlNode xmlNode)
        {
            ((XmlElement)xmlNode).SetAttribute("value", value);
        }

        public override void setConfig(XmlNode xmlNode)
        {
            value = ((XmlElement)xmlNode).GetAttribute("value");
            Console.WriteLine("{0} set to \"{1}\"", Name, value);
        }
    }

    /// <summary>
    /// A small board product: a camera unit ("CU") with a value feature. It answers discovery on
    /// UDP 1460 (to the BroadcastAddress of App.config) and get/set frames on its TCP port.
    /// Arguments: [TCP port, 2009 if not given] [IP to answer with; when given, the network
    /// adapter is set to it].
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 2009;
            if (args.Length > 1)
                NetworkConfig.Instance.SetIP(args[1], "255.0.0.0", "0.0.0.0");

            Product product = new Product("CU") { ProductName = "CU", VersionName = "1.0", Loger = ApplicationLoggers.Instance };
            new ValueFeature("value", product);
            ProductMessanger messanger = new ProductMessanger(product);
            messanger.StartListen(port, true);

            Console.WriteLine("{0} {1} at {2}, MAC {3}, TCP port {4}. Enter ends.", product.ProductName, product.VersionName, NetworkConfig.Instance.IP, NetworkConfig.Instance.MAC, port);
            Console.ReadLine();
            messanger.StopListen();
            product.Dispose();
        }
    }
}
