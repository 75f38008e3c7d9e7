using UnityEngine;

/// <summary>
/// The round's clock: remaining time (0 when it runs out) and elapsed time. remaining is set in the
/// scene to the round's length (0 for a round that is not time based); the clock runs from
/// "CompleteIntro" until "StopTimer".
/// </summary>
public class GameTimer : MonoBehaviour
{
	public float remaining = 0f;
	public float elapsed = 0f;

	bool m_running = false;

	void Awake()
	{
		Messenger.AddListener("CompleteIntro", OnCompleteIntro);
		Messenger.AddListener("StopTimer", OnStopTimer);
	}

	void OnDestroy()
	{
		Messenger.RemoveListener("CompleteIntro", OnCompleteIntro);
		Messenger.RemoveListener("StopTimer", OnStopTimer);
	}

	void OnCompleteIntro()
	{
		m_running = true;
	}

	void OnStopTimer()
	{
		m_running = false;
	}

	void Update()
	{
		if (!m_running) return;
		elapsed += Time.deltaTime;
		// Clamped so that it reaches exactly 0, which MinigameController tests for.
		if (remaining > 0f) remaining = Mathf.Max(0f, remaining - Time.deltaTime);
	}
}
