using UnityEngine;

public class UIInteraction : MonoBehaviour {
    private UIInteraction obj;
    private Collider collider;
    public float distance = 20f;

    void Awake() {
        // Picks any UIInteraction in the scene, possibly another one, whose first child acts as
        // the hover highlight.
        obj = (UIInteraction)FindObjectOfType(typeof(UIInteraction));
    }

    void Update() {
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        int layerMask = 1 << LayerMask.NameToLayer("3D GUI Object");
        // Uses a fixed reach of 20, not the distance field; only objects on the 3D GUI layer are
        // hit.
        if (Physics.Raycast(ray, out hit, 20f, layerMask)) {
            // The highlight moves only when the hovered collider changes, not every frame.
            if (collider != hit.collider) {
                transform.position = hit.collider.transform.position;
                obj.gameObject.transform.GetChild(0).gameObject.SetActive(true);
                collider = hit.collider;
            }
        } else {
            collider = null;
            obj.gameObject.transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    void OnClick() {
		// Sends the collider under the cursor; with nothing hovered there is nothing to send.
		if (collider != null)
			Messenger<GameObject>.Broadcast("Interaction", collider.gameObject, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
