/*
 * Data classes that XmlSerializer maps to XML: an item catalogue with name, unlock flag and price,
 * and per-lot lists recording which named item sits on which spot.
 */
using UnityEngine;

using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRoot("Items")]
public class Items
{
    [XmlElement("Item", typeof(ItemData))]
    public ItemData[] items { get; set; }
}
public class ItemData
{
    [XmlAttribute("name")]
    public string name { get; set; }
    [XmlAttribute("unlocked")]
    public bool unlocked = true;
    /// <summary>
    /// The price is read from the element's text content, not from an attribute.
    /// </summary>
    [XmlText(typeof(int))]
    public int price = 0; 
}
public class BuildingItemLot
{
    public BuildingItemLot() { }
    /// <summary>
    /// The parameterless constructor, used by deserialization, leaves items null; only this one
    /// creates the list.
    /// </summary>
    public BuildingItemLot(string id) { lotID = id; items = new List<BuildingItem>(); }
    [XmlAttribute("lot")]
    public string lotID { get; set; }
    [XmlArray("items")]
    public List<BuildingItem> items { get; set; }
}
public class BuildingItem
{
    public BuildingItem() { }
    public BuildingItem(string id, string _name) { spotID = id; name = _name; }
    [XmlAttribute("spot")]
    public string spotID { get; set; }
    [XmlAttribute("name")]
    public string name { get; set; }
}
