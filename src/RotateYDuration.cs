using UnityEngine;
using System.Collections;

/// <summary>
/// Spins its object about Y (turns times) over duration seconds on "Launch", then puts it back.
/// </summary>
public class RotateYDuration : MonoBehaviour
{
	public float duration = 1f;
	public float turns = 2f;

	void Launch()
	{
		StopAllCoroutines();
		StartCoroutine(Spin());
	}

	IEnumerator Spin()
	{
		Quaternion start = transform.localRotation;
		for (float time = 0f; time < duration; time += Time.deltaTime) {
			transform.localRotation = Quaternion.AngleAxis(360f * turns * time / duration, Vector3.up) * start;
			yield return 0;
		}
		transform.localRotation = start;
	}
}
