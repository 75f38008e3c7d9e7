/*
 * Numbers the ItemLot children L1, L2 and so on in GetComponentsInChildren order, hands its job to
 * the global dispatcher for a lot, and removes that lot from the dispatcher when destroyed.
 */
using UnityEngine;
using System.Xml.Serialization; 
using System.Xml.Schema;

public class BuildingJob:MonoBehaviour
{
	public JobType job;
	private BuildingLot m_lot;
	
	void Awake()
	{
		ItemLot[] lots = gameObject.GetComponentsInChildren<ItemLot>();
		
		for(int i =0; i < lots.Length; i++)
		{
			lots[i].id = "L"+ (i + 1);
		}
	}
	
	public  void DispatchJob(BuildingLot lot)
	{
		if(job != default(JobType) && lot != null )
		{
			if(!JobDispatcher.GlobalDispatch(job, lot))
			{
				Debug.LogWarning("Failed to dispatch job '" + job.ToString() + "'");
			}
			else
			{
				// Stored only on success, so OnDestroy removes only a dispatched lot.
				m_lot = lot;
			}
		}
	}
	
	void OnDestroy()
	{
		if(m_lot != null)
		{
			JobDispatcher.GlobalRemove(m_lot);
		}
	}
}
