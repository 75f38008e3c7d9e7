/*
 * Places job signs on a neighborhood's Job nodes and tracks which nodes are free and which are
 * taken. Awake gives each child Job an id. RegisterJobs fills the open list with them.
 * DispatchJobs then calls Dispatch for each configured type and count, and each dispatched node
 * moves to the closed list with its sign. RemoveJob hands a node back. The static Global methods
 * try every dispatcher in the scene. A static per-type counter shared by all dispatchers sets each
 * new sign's difficulty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Xml.Serialization;

public class JobDispatcher : MonoBehaviour
{
    // Current jobs
    [HideInInspector]
    public List<JobType> jobType;
    /// <summary>
    /// Parallel to jobType: numberMissions[i] signs of type jobType[i] are dispatched.
    /// </summary>
    [HideInInspector]
    public List<int> numberMissions;

	/// <summary>
	/// Indexed by ToIndex and reset in every dispatcher's Awake, so the shared count restarts
	/// whenever any dispatcher wakes.
	/// </summary>
	private static int[] s_dispatchCount = new int[Enum.GetValues(typeof(JobType)).Length];

	private bool m_dispatched = false;

    /// <summary>
    /// Job nodes without a sign. m_closedList holds the nodes that have one, with their type and
    /// lot.
    /// </summary>
    private List<Job> m_openList = new List<Job>();
    
    internal struct DispatchedJob
    {
        public Job node;
        public JobType type;
        public BuildingLot lot;

        public DispatchedJob(Job node, JobType type, BuildingLot lot)
        {
            this.node = node;
            this.type = type;
            this.lot = lot;
        }
    }

    private List<DispatchedJob> m_closedList = new List<DispatchedJob>();

	public static bool GlobalDispatch(JobType type, BuildingLot lot)
	{
		JobDispatcher[] dispatchers = FindObjectsOfType(typeof(JobDispatcher)) as JobDispatcher[];
		// The order is random, and the first dispatcher with a matching free node takes the job.
		dispatchers.Shuffle<JobDispatcher>();

		for(int i = 0; i < dispatchers.Length; ++i)
		{
			if(dispatchers[i].Dispatch(type, lot))
			{
				return true;
			}
		}
		return false;
	}
    
    public static bool GlobalRemove(BuildingLot lot)
    {
        JobDispatcher[] dispatchers = FindObjectsOfType(typeof(JobDispatcher)) as JobDispatcher[];
        for (int i = 0; i < dispatchers.Length; ++i)
        {
            if (dispatchers[i].RemoveJob(lot))
            {
                return true;
            }
        }
        return false;
    }
    
    public int GetCountForType(JobType type)
    {
        int index = jobType.IndexOf(type);
        // A type missing from jobType gives index -1 and a count of 0.
        if (index < 0 || index >= type.GetLength())
        {
            return 0;
        }
        return numberMissions[index];
    }

	void Awake()
	{
		s_dispatchCount = new int[Enum.GetValues(typeof(JobType)).Length];
		DontDestroyOnLoad(this);
		
		Job[] jobs = this.gameObject.GetComponentsInChildren<Job>();
		for(int i = 0; i < jobs.Length; ++i)
		{
			// Ids follow child order, e.g. neighborhood id N2 gives N2_J1, N2_J2 and so on. This
			// needs a Neighborhood on the same object.
			jobs[i].id = this.gameObject.GetComponent<Neighborhood>().neighborhoodId + "_J" + (i+1);
        }

	}

    public void RegisterJobs()
    {
        Job[] jobs = this.gameObject.GetComponentsInChildren<Job>();
        for(int i = 0; i < jobs.Length; ++i)
        {
            // Only the last completed job is skipped, so its node gets no sign this round. When no
            // job has been completed, every node is added. Calling this again adds the same jobs a
            // second time.
            if(jobs[i].id != User.instance.GetLastCompletedJob() || string.IsNullOrEmpty(User.instance.GetLastCompletedJob()))
            {
                m_openList.Add(jobs[i]);
            }
        }
        m_openList.Shuffle<Job>();
    }
    
    public void DispatchJobs()
    {
		// Runs once per dispatcher, and dispatches that fail are not retried.
		if(m_dispatched)
		{
			return;
		}
        for(int i = 0; i < jobType.Count; ++i)
        {
            for(int j = 0; j < numberMissions[i]; ++j)
            {
                Dispatch(jobType[i]);
            }
        }
		m_dispatched = true;
    }

    public void AddJob(Job job)
    {
        m_openList.Add(job);
        m_openList.Shuffle<Job>();
    }

    public bool RemoveJob(Job job)
    {
        // A taken node is dropped from the closed list with its sign left on it. A free node just
        // leaves the open list.
        for (int i = 0; i < m_closedList.Count; ++i)
        {
            if (m_closedList[i].node == job)
            {
                m_closedList.RemoveAt(i);

                return true;
            }
        }
        if (m_openList.Contains(job))
        {
            m_openList.Remove(job);
            m_openList.Shuffle<Job>();
            return true;
        }
        return false;
    }
    
    public bool RemoveJob(BuildingLot lot)
    {
        for (int i = 0; i < m_closedList.Count; ++i)
        {
            if (m_closedList[i].lot == lot)
            {
                // The node's sign is cleared before the node is freed, so Dispatch can place a new
                // sign there.
                m_closedList[i].node.transform.DestroyAllChildren();
                m_openList.Add(m_closedList[i].node);
                m_openList.Shuffle<Job>();
                m_closedList.RemoveAt(i);

                return true;
            }
        }
        return false;
    }
	
    public bool Dispatch(JobType type, BuildingLot lot = null)
	{
        // Get all nodes that meet the criteria
        List<Job> rankedOpenList = new List<Job>();
        for (int i = 0; i < m_openList.Count; ++i)
        {
            int wanted = (int)type;
            int offered = (int)m_openList[i].availableJobs;
            // A node qualifies only if it offers every bit of type.
            if ((offered & wanted) == wanted)
            {
                rankedOpenList.Add(m_openList[i]);
            }
        }

        if (rankedOpenList.Count <= 0)
        {
            return false;
        }

        // Dispatch the next job that is farthest away
        // from the already dispatched jobs
        float distance = 0.0f;
        Job farthestNode = rankedOpenList[0];
        // The node with the greatest summed distance to all taken nodes wins. With none taken
        // every sum is 0, so the first node in shuffled order is used. Ties keep the earlier node.
        foreach (Job node in rankedOpenList)
        {
            float totalDistance = 0.0f;
            for (int i = 0; i < m_closedList.Count; ++i)
            {
                totalDistance += Vector3.Distance(node.transform.position, m_closedList[i].node.transform.position);
            }

            if (totalDistance > distance)
            {
                distance = totalDistance;
                farthestNode = node;
            }
        }

        int difficultyLevel = MinigameLauncher.instance.GetDifficultyLevel(type) + 1;
        // Difficulty counts down and repeats. With GetDifficultyLevel 2, d is 3, and dispatch
        // counts 0, 1, 2, 3 give |0-2|=2, |1-2|=1, |2-2|=0, then 2 again.
        int modVal = s_dispatchCount[type.ToIndex()] % (difficultyLevel);
        modVal -= (difficultyLevel - 1);
        modVal = Mathf.Abs(modVal);

        GameObject sign = JobController.instance.CreateSign(type, modVal);
        // Without a prefab the node stays open and the counter is unchanged.
        if (!sign)
        {
            return false;
        }

        sign.transform.parent = farthestNode.transform;
        sign.transform.position = farthestNode.transform.position;

        m_openList.Remove(farthestNode);
        m_closedList.Add(new DispatchedJob(farthestNode, type, lot));
		s_dispatchCount[type.ToIndex()]++;

        return true;
    }
    
}
