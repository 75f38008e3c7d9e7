using UnityEngine;
using System.Collections;

/// <summary>
/// The round's intro and outro: "BeginIntro" when the round starts, then "BeginDriveIntro" and
/// "CompleteIntro" once the intro has played; after "BeginOutro", "CompleteOutro" once the outro has
/// played.
/// </summary>
public class MinigameCinematics : MonoBehaviour
{
	public float introLength = 2f;
	public float outroLength = 2f;

	void Awake()
	{
		Messenger.AddListener("BeginOutro", OnBeginOutro);
	}

	void OnDestroy()
	{
		Messenger.RemoveListener("BeginOutro", OnBeginOutro);
	}

	IEnumerator Start()
	{
		Messenger.Broadcast("BeginIntro", MessengerMode.DONT_REQUIRE_LISTENER);
		yield return new WaitForSeconds(introLength);
		Messenger.Broadcast("BeginDriveIntro", MessengerMode.DONT_REQUIRE_LISTENER);
		Messenger.Broadcast("CompleteIntro", MessengerMode.DONT_REQUIRE_LISTENER);
	}

	void OnBeginOutro()
	{
		StartCoroutine(PlayOutro());
	}

	IEnumerator PlayOutro()
	{
		yield return new WaitForSeconds(outroLength);
		Messenger.Broadcast("CompleteOutro", MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
