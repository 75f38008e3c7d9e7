/*
 * Keeps the stud price of each neighborhood, read from an XML text asset, and charges the user
 * when a neighborhood is bought. In lite builds, Awake swaps in a separate cost asset before
 * loading. Awake also stores the Neighborhood objects that exist at that moment, and
 * IsJobTypeAvailable uses them to check whether any unlocked neighborhood offers a job type. The
 * Neighborhoods and NeighborhoodData classes give the shape that XmlSerializer reads.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.IO;

[XmlRootAttribute("NeigborhoodCost")]
public class Neighborhoods
{
	[XmlElement("Neighborhood", typeof(NeighborhoodData))]
	public NeighborhoodData[] neighborhoods { get; set; }
}

public class NeighborhoodData
{
	[XmlAttribute("id")]
	public string ID { get; set; }
	[XmlText(typeof(int))]
	public int Price { get; set; }
}

public class NeighborhoodController : SingletonBehaviour<NeighborhoodController>
{
	public TextAsset asset;

	private Neighborhood[] m_neighborhoods;
	private Dictionary<string, int> m_prices = new Dictionary<string, int>();

	protected override void Awake()
	{
		base.Awake();
		
		if( GameController.isLite() )
		{
			asset = Resources.Load("GameData/NeighborhoodCost_lite", typeof(TextAsset)) as TextAsset;
		}
		m_prices = Load(asset);
		m_neighborhoods = FindObjectsOfType(typeof(Neighborhood)) as Neighborhood[];
	}
	
	public bool IsJobTypeAvailable(JobType type)
	{
		// Returns true at the first unlocked neighborhood whose JobDispatcher reports at least one
		// job of the type. Neighborhoods without a dispatcher are skipped.
		foreach (Neighborhood neighborhood in m_neighborhoods)
		{
			if (neighborhood.unlocked)
			{
				JobDispatcher dispatcher = neighborhood.GetComponent<JobDispatcher>();
				if (dispatcher && dispatcher.GetCountForType(type) > 0)
				{
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Unknown ids, or a missing asset that leaves m_prices null, give a price of 0.
	/// </summary>
	public int GetPrice(string id)
	{
		if (m_prices != null && m_prices.ContainsKey(id))
		{
			return m_prices[id];
		}
		return 0;
	}
	
	/// <summary>
	/// Studs are taken only when HasStuds approves the price. Otherwise the balance stays as it is
	/// and the result is false.
	/// </summary>
	public bool PurchaseNeighborhood(string id)
	{
		int price = GetPrice(id);
		if (SingletonBehaviour<User>.instance.HasStuds(price))
		{
			SingletonBehaviour<User>.instance.RemoveStuds(price);
			return true;
		}
		return false;
	}
	
	public static Dictionary<string,int> Load(TextAsset asset) 
	{
		if (null != asset)
		{
			using (StreamReader reader = new StreamReader(new MemoryStream(asset.bytes)))
			{
				XmlRootAttribute root = new XmlRootAttribute();
				// Must match the root element name in the asset exactly. The expected shape is
				// <NeigborhoodCost><Neighborhood id="x">500</Neighborhood></NeigborhoodCost>,
				// where the element text becomes Price.
				root.ElementName = "NeigborhoodCost";
				root.IsNullable = true;
				XmlSerializer serializer = new XmlSerializer(typeof(Neighborhoods), root );
				
				Neighborhoods payment = ((Neighborhoods)serializer.Deserialize(reader));
				Dictionary<string,int> prices = new Dictionary<string,int>();
				foreach(NeighborhoodData neighborhood in payment.neighborhoods)
				{
					// Dictionary.Add throws ArgumentException if two entries share an id.
					prices.Add(neighborhood.ID,neighborhood.Price);
				}
			
				return prices;
			}
		}
		return null;
	}
}
