using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class JobTypeExtensions {

    /// <summary>
    /// Maps each JobType to its slot in per-type arrays such as the sign prefabs and dispatch
    /// counts; any other value gives -1.
    /// </summary>
    public static int ToIndex(this JobType type) {
        switch (type) {
        case JobType.Police:
            return 0;
        case JobType.Fire:
            return 1;
        case JobType.CoastGuard:
            return 2;
        case JobType.Airport:
            return 3;
        case JobType.Racer:
            return 4;
        case JobType.Emergency:
            return 5;
        case JobType.Raid:
            return 6;
        default:
            return -1;
        }
    }
}

public class Job : MonoBehaviour {
    // AvailableJobs is the bit field of JobTypes that represent the types of jobs
    // avaiable WHEN arriving at this particular location. For example if AvailableJobs is set
    // to (Police | Firefighter) then a player can access a Firefighter or Chase mission
    public JobType availableJobs = 0;

	[HideInInspector]
	public string id;

    /// <summary>
    /// Checked in this order, so a name holding both "Chase" and "Track" counts as Police. With no
    /// match the result is -1 cast to JobType.
    /// </summary>
    public static JobType GetTypeFromLevelName(string levelName) {
        if (levelName.Contains("Chase")) {
            return JobType.Police;
        }

        if (levelName.Contains("Firefighter")) {
            return JobType.Fire;
        }

        if (levelName.Contains("Airplane")) {
            return JobType.Airport;
        }

        if (levelName.Contains("Thief_Raid")) {
            return JobType.Raid;
        }

        if (levelName.Contains("Emergency")) {
            return JobType.Emergency;
        }

        if (levelName.Contains("Track")) {
            return JobType.Racer;
        }

        if (levelName.Contains("CGR")) {
            return JobType.CoastGuard;
        }

        return (JobType)(-1);
    }

    void OnDrawGizmos() {
        if (Application.isPlaying) {
            return;
        }

        // Offset icons left and right
        List<JobType> availableJobs = new List<JobType>();
        
        for (int i = 0; i < EnumExtensions.GetLength<JobType>(); ++i) {
            // Only flags equal to 1 << i, for i below the enum's length, are found here.
            JobType jobType = (JobType)(1 << i);
            if (FlagsHelper.IsSet<JobType>(this.availableJobs, jobType)) {
                availableJobs.Add(jobType);
            }
        }

        // Assume we always have icons in groups of 2
        float xOffset = 12.0f;
        // Centres the row on the node. Three icons 12 apart sit at -12, 0 and +12.
        float startX = -(availableJobs.Count-1) * xOffset * 0.5f;

        // Draw the icons (only valid in editor)
        if (null != Camera.current) {
            for (int i = 0; i < availableJobs.Count; ++i) {
                // The offset follows the camera's right axis, so the icons stay side by side from
                // any view. The icon is loaded from Jobs/<TypeName>Gizmo.
                Gizmos.DrawIcon(transform.position + Camera.current.transform.TransformDirection(new Vector3(startX, 0.0f, 0.0f)), "Jobs/" + availableJobs[i].ToString() + "Gizmo");
                startX += xOffset;
            }
        }
    }
}
