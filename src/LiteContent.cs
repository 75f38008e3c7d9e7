/*
 * Describes an XML document rooted at LiteVersion, read or written with XmlSerializer. It has
 * Vehicles, Items and Buildings lists whose entries carry a name attribute, and vehicles also
 * carry an unlocked flag.
 */
using System.Xml.Serialization;

[XmlRoot("LiteVersion")]
public class LiteContent
{
    [XmlArray("Vehicles"), XmlArrayItem("Vehicle", typeof(LiteVehicle)) ]
    public LiteVehicle[] vehicles { get; set; }

    [XmlArray("Items"), XmlArrayItem("Item", typeof(LiteItem)) ]
    public LiteItem[] items { get; set; }

    [XmlArray("Buildings"), XmlArrayItem("Building", typeof(LiteBuilding))]
    public LiteBuilding[] buildings { get; set; }
}

public class LiteBuilding
{
    [XmlAttribute("name")]
    public string name { get; set; }
}

public class LiteItem
{
    [XmlAttribute("name")]
    public string name { get; set; }
}

public class LiteVehicle
{
    [XmlAttribute("name")]
    public string name { get; set; }

    [XmlAttribute("unlocked")]
    public bool unlocked { get; set; }

    public LiteVehicle(string name, bool unlocked)
    {
        this.name = name;
        this.unlocked = unlocked;
    }

    /// <summary>
    /// XmlSerializer needs this parameterless constructor to create vehicles while reading.
    /// </summary>
    public LiteVehicle()
    {

    }
}
