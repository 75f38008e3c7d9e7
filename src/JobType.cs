/// <summary>
/// The playable jobs as bit flags, so a Job node can offer several; each value is 1 shifted by its
/// ToIndex(). No value is 0: default(JobType) means no job.
/// </summary>
[System.Flags]
public enum JobType
{
	Invalid		= -1,
	Police		= 1 << 0,
	Fire		= 1 << 1,
	CoastGuard	= 1 << 2,
	Airport		= 1 << 3,
	Racer		= 1 << 4,
	Emergency	= 1 << 5,
	Raid		= 1 << 6,
}
