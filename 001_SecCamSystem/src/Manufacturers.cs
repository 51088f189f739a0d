using System;
using System.Xml.Serialization;

namespace SecCamSystem
{
    /// <summary>XML\Sources.xml: the camera makers whose stream addresses the scanner tries.</summary>
    [Serializable]
    [XmlRoot("Manufacturers")]
    public class Manufacturers
    {
        [XmlElement("Manufacturer")]
        public ManufacturersManufacturer[] Manufacturer;
    }

    /// <summary>One maker and its address patterns (MainForm.Sources).</summary>
    [Serializable]
    public class ManufacturersManufacturer
    {
        [XmlAttribute]
        public string name;

        [XmlElement("url")]
        public ManufacturersManufacturerUrl[] url;
    }
}
