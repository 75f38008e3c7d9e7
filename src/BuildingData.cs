/*
 * One Building XML element: name and unlocked come from attributes, price from the element text;
 * unlocked stays true when the attribute is absent.
 */
using System.Xml.Serialization; 
using System.Xml.Schema;

public class BuildingData
{
	[XmlAttribute("name")]	
	public string name { get; set; }
	
	[XmlText(typeof(int))]
	public int price = 0;
	
	[XmlAttribute("unlocked")]
	public bool unlocked = true; 
}
