/*
 * XML root Buildings; each Building element becomes one BuildingData entry.
 */
using System.Xml.Serialization; 
using System.Xml.Schema;

[XmlRoot("Buildings")]
public class Buildings
{
    [XmlElement("Building", typeof(BuildingData))]
    public BuildingData[] buildings { get; set; }
}
