using UnityEngine;

/// <summary>
/// The loading screen: the art of the job (or of the level left), the progress and a status line.
/// </summary>
public class UILoading : MonoBehaviour
{
	public UITexture art;
	/// <summary>
	/// One picture per job, indexed by JobType.ToIndex().
	/// </summary>
	public Texture[] jobArt;
	/// <summary>
	/// Shown when the level left is no job's.
	/// </summary>
	public Texture defaultArt;
	public UILabel progress;
	public UILabel status;

	public void SetLoading(JobType job)
	{
		art.mainTexture = jobArt[job.ToIndex()];
	}

	public void SetLoading(string previousLevel)
	{
		JobType job = Job.GetTypeFromLevelName(previousLevel);
		if (job == JobType.Invalid) art.mainTexture = defaultArt;
		else SetLoading(job);
	}

	public void SetProgress(float value)
	{
		progress.text = Mathf.RoundToInt(value * 100f) + "%";
	}

	public void SetStatus(string text)
	{
		status.text = text;
	}
}
