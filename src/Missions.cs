/*
 * Declares XmlSerializer classes for a <Missions> document of <Mission id> elements. Each mission
 * lists Buildings and Minigames entries (a name attribute and an int text) plus a Minifig and a
 * Studs value. MissionsLoader turns each one into a MissionData with one int slot per enum value;
 * a null asset yields null.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;

// Xml definition
#region Xml mission class

[XmlRoot("Missions")]
public class XMLMissions
{
    [XmlElement("Mission", typeof(XMLMission))]
    public List<XMLMission> missions = new List<XMLMission>();
}

public class XMLMission
{
    [XmlAttribute("id")]
    public string id { get; set; }

    [XmlArray("Buildings"), XmlArrayItem("Building", typeof(NameValue))]
    public List<NameValue> buildings = new List<NameValue>();

    [XmlArray("Minigames"), XmlArrayItem("Minigame", typeof(NameValue))]
    public List<NameValue> minigames = new List<NameValue>();

    [XmlElement("Minifig")]
    public string minifig { get; set; }

    [XmlElement("Studs")]
    public int studs { get; set; }
}

public class NameValue
{
    [XmlAttribute("name")]
    public string name { get; set; }

    [XmlText(typeof(int))]
    public int value { get; set; }
}
#endregion

public static class MissionsLoader
{
    public static List<MissionData> Load(TextAsset asset)
    {
		if (null != asset)
		{
			// The using block disposes the reader, and the stream under it, once parsing ends.
			using (StreamReader missions_xml = new StreamReader(new MemoryStream(asset.bytes)))
			{
				XmlRootAttribute xRoot = new XmlRootAttribute();
				// This matches the XmlRoot on XMLMissions, so the document element must be
				// <Missions>.
				xRoot.ElementName = "Missions";
				xRoot.IsNullable = true;

				XmlSerializer serializer = new XmlSerializer(typeof(XMLMissions), xRoot);
				XMLMissions xmlMissions = (XMLMissions)serializer.Deserialize(missions_xml);

				List<MissionData> datas = new List<MissionData>();
				foreach (XMLMission xmlMission in xmlMissions.missions)
				{
					MissionData data = new MissionData();
					data.id = xmlMission.id;
					data.minifig = xmlMission.minifig;
					data.studs = xmlMission.studs;

					// Every enum value gets a slot that starts at 0, so types missing from the XML
					// stay at 0.
					data.buildings = new int[EnumExtensions.GetLength<BuildingType>()];
					data.minigames = new int[EnumExtensions.GetLength<JobType>()];

					for (int i = 0; i < xmlMission.buildings.Count; i++)
					{
						// Buildings are indexed by the enum's int value, and the values add up.
						// Two entries for the same name with values 1 and 2 give 3.
						data.buildings[(int)EnumExtensions.GetEnumFromString<BuildingType>(xmlMission.buildings[i].name)] += xmlMission.buildings[i].value;
					}

					for (int i = 0; i < xmlMission.minigames.Count; i++)
					{
						// Minigames are indexed through ToIndex rather than the flag value itself.
						data.minigames[EnumExtensions.GetEnumFromString<JobType>(xmlMission.minigames[i].name).ToIndex()] += xmlMission.minigames[i].value;
					}

					datas.Add(data);
				}

				return datas;
			}

		}
		else
		{
			return null;
		}

    }
}
