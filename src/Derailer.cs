/*
 * When a trigger touches a Player- or Enemy-tagged collider, this knocks the body off its track.
 * It plays a skid sound, pauses the player's camera follow, notifies receivers and slides the
 * object toward a point ten units ahead. After the coroutine it moves the object back along its
 * Runner and restores the physics flags and the camera. m_derailed blocks a second derail until
 * that finishes.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (Rigidbody))]
public class Derailer : MonoBehaviour {
	private bool m_kinematic = false;
	private bool m_gravity = false;
	private bool m_derailed = false;

	private RotateYDuration spin;

	private CameraFollow follow;

	public float resetTime = 1;
	public float setBack = 10;

	private float m_time = 0;
	private Vector3 m_direction;

	public bool derailed { get { return m_derailed; } }

	void Awake() {
		if(follow == null && gameObject.CompareTag("Player")) {
			follow = Camera.main.GetComponent<CameraFollow>();
		}
	}

	private void Derail(Vector3 force) {
		// This guard keeps overlapping triggers from restarting the spin and overwriting the saved
		// physics flags.
		if(m_derailed) return;

		// Spin around, audio needs to be placed somewhere...
		if(gameObject.CompareTag("Player")) 
			Messenger<RacerAudio.Audio, string>.Broadcast("Audio", RacerAudio.Audio.PlayerSkidmark, null, MessengerMode.DONT_REQUIRE_LISTENER);
		else
			Messenger<RacerAudio.Audio, string>.Broadcast("Audio", RacerAudio.Audio.OpponentSkidmark, null, MessengerMode.DONT_REQUIRE_LISTENER);

		// Stop the camera..
		if(follow) follow.enabled = false;

		// These flags are saved so they can be written back at rerail, undoing any change made to
		// them in between.
		m_kinematic = rigidbody.isKinematic;
		m_gravity = rigidbody.useGravity;

		SendMessage("OnDerail", SendMessageOptions.DontRequireReceiver);
		BroadcastMessage("Launch", SendMessageOptions.DontRequireReceiver);
		m_derailed = true;

		// Force
		m_direction = force.normalized * 10 + transform.position;

		// The target is taken from the current position, ten units along the normalized force.
		StartCoroutine(RerailAfterSeconds(resetTime));
	}

	// Automatic or sth.
	private IEnumerator RerailAfterSeconds(float time) {
		m_time = 0;
		while(m_time < time) {
			m_time += Time.fixedDeltaTime;

			// t is the accumulated m_time, so each frame covers a growing share of the remaining
			// distance. With fixedDeltaTime 0.02 and resetTime 1, t reaches 1 after 50 frames and
			// the object lands on the target.
			transform.position = Vector3.Lerp(transform.position, m_direction, m_time);
			yield return 0;
		}

		// Bad solution...
		GetComponent<Runner>().Move(-setBack);
		rigidbody.isKinematic = m_kinematic;
		rigidbody.useGravity = m_gravity;

		SendMessage("OnRerail", SendMessageOptions.DontRequireReceiver);
		// This is cleared only after OnRerail is sent, so Derail stays blocked through the whole
		// sequence.
		m_derailed = false;

		// Back to normal
		if(follow) follow.enabled = true;

		Messenger<RacerAudio.Audio, string>.Broadcast("Audio", RacerAudio.Audio.Skidmark, null, MessengerMode.DONT_REQUIRE_LISTENER);
	}

	void OnTriggerEnter(Collider other) {
		if(other.tag == "Player" || other.tag == "Enemy")
			Derail(transform.forward * 10);
	}
}
