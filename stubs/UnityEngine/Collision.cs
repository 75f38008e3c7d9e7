// Stand-in for UnityEngine.Collision and ContactPoint: what OnCollisionEnter/Stay receive.
namespace UnityEngine
{
	/// <summary>
	/// Plain data; gameObject, transform and rigidbody are all read through collider.
	/// </summary>
	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
		public Collider thisCollider;
		public Collider otherCollider;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public Vector3 relativeVelocity;

		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}
}
