/*
 * Builds a structure piece by piece. At Awake each child of root is snapshotted at its resting
 * local position, then it falls from that position plus dropOffset back into place. Children start
 * delayTime apart in child order, and each moves for dropTime with the chosen easing. Play and
 * PlayReversed move m_time forward or back by scaled frame time and reapply positions until the
 * end or the start. Positions are indexed against the snapshot, so root's children must not change
 * after Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ConstructionAnimation : MonoBehaviour {	
	public Transform root;
	
	//secs for each child to src->dst
	public float delayTime = 0.01f; 
	public float dropTime = 0.25f;
	public Vector3 dropOffset = new Vector3(0f,0f,50f);	//use this to either offset in z and y
	public bool playOnAwake;
	
	public float m_time;
 	public Interpolate.EaseType easeType;
	Interpolate.Function ease;

	private float m_timeScale = 1f;

	public float timeScale {
			get { return m_timeScale; }
			set { m_timeScale = value; }
	}

	/// <summary>
	/// Total run time, e.g. 20 children with 0.01 delay and 0.25 drop give 0.45 seconds; 0 without
	/// a root.
	/// </summary>
	public float Length {
			get {
					if (null == root)
							return 0f;
					
					return (root.childCount * delayTime) + dropTime;
			}
	}

	Vector3[] m_snapshot;

	void Awake ()
	{
				ease = Interpolate.Ease (easeType);
				
				if (null == root)
						return;

				m_snapshot = new Vector3[root.childCount];
				int i = 0;
				foreach (Transform trans in root) {
						m_snapshot [i] = trans.localPosition;
						++i;
				}

				if (playOnAwake)
						StartCoroutine ("Play");
		}

		//set the position of each member
		void UpdatePosition ()
		{
				// The local time of each child is m_time minus its start offset. Example: at
				// m_time 0.1, child 5 has t 0.05 and is mid-drop, while child 12 has t -0.02 and
				// is held at its raised position.
				m_time = Mathf.Clamp (m_time, 0, Length);

				//foreach transform 
				var childCount = root.childCount;
				for (int i=0; i<childCount; i++) {
						Vector3 src = m_snapshot [i] + dropOffset;
						Vector3 dst = m_snapshot [i];
						float t = m_time - (i * delayTime);
						Transform child = root.GetChild (i);
						if (t > 0) // is  in play phase
								if (t < dropTime) // is animating
										child.localPosition = Vector3.Lerp (src, dst, ease (0, 1, t, dropTime));
								else // is done
										child.localPosition = dst;
						else // snapshot
								child.localPosition = src;
				}
		}

		public void Stop ()
		{
				// Stops any running Play or PlayReversed, leaving the pieces where they are.
				StopAllCoroutines ();
		}

		public IEnumerator Play ()
		{
				if (null == root)
						yield break;

				while (m_time < Length) {
						UpdatePosition ();
						yield return 0;
						// The time advances after the yield, so the first frame shows the current
						// m_time; a timeScale of 0 freezes the animation.
						m_time += Time.deltaTime * timeScale;
				}
				UpdatePosition ();
		}

		public IEnumerator PlayReversed ()
		{
				if (null == root)
						yield break;

				while (m_time > 0f) {
						UpdatePosition ();
						yield return 0;
						m_time -= Time.deltaTime * timeScale;

				}
				UpdatePosition ();
		}

		public void SkipToEnd ()
		{
				// Only moves the clock; the pieces move on the next UpdatePosition call.
				m_time = Length;	
		}

}
