using UnityEngine;

/// <summary>
/// The loading screen: the art of the job (or of the level left), the progress and a status line.
/// </summary>
public class UILoading : MonoBehaviour
{
	public void SetLoading(JobType job)
	{
	}

	public void SetLoading(string previousLevel)
	{
	}

	public void SetProgress(float value)
	{
	}

	public void SetStatus(string text)
	{
	}
}
