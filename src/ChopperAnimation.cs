using UnityEngine;

public class ChopperAnimation : MonoBehaviour {
	private Animator animator;
	
	public float Layer1Weight = 1;
	public float Layer2Weight = 1;
	
	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator>();
		if(!animator)
		{
			Debug.LogError("Animator is null !");
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Weights are reapplied every frame, so changes made in the inspector take effect while
		// playing. Layer 0 is the base layer.
		animator.SetLayerWeight (0,Layer1Weight);
		animator.SetLayerWeight (1,Layer2Weight);
	}
}
