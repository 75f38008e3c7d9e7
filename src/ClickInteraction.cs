/*
 * Eases the target's 0-to-1 position over duration seconds on each click. It closes when the
 * target last moved upward (lastDirection 1) and opens otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClickInteraction : ObjectInteraction {

	public Interpolate.EaseType easeType;
	public float duration = 1.0f;
	Interpolate.Function m_ease;

	void Awake () {
		m_ease = Interpolate.Ease(easeType);
	}
	
	public void OnClick() {
		// Stops any running Open or Close first, so two loops never write position in the same
		// frame.
		Cancel();
		if(target.lastDirection == 1) {
			StartCoroutine(Close());
		} else {
			StartCoroutine(Open());
		}
	}

	public void Cancel() {
		StopAllCoroutines();	
	}

	
	IEnumerator Open() {
		// Starts at duration × position so a run resumes mid-way: with duration 2 and position
		// 0.25, time begins at 0.5.
		var time = duration  * target.position;
		while(time < duration) {
			time = Mathf.Clamp(time + Time.deltaTime, 0, duration);
			target.position = m_ease(0, 1, time, duration);
			target.position = Mathf.Clamp01(target.position);
			yield return 0;
		}
	}
	
	IEnumerator Close() {
		var time = duration  * target.position;
		while(time > 0) {
			time = Mathf.Clamp(time - Time.deltaTime, 0, duration);
			target.position = m_ease(0, 1, time, duration);
			target.position = Mathf.Clamp01(target.position);
			yield return 0;
		}
	}
}
