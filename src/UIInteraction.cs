/*
 * Each frame casts a ray from the mouse into the 3D GUI Object layer, out to 20 units. On a new
 * collider, this object moves onto it and the first child of the found UIInteraction is shown. A
 * miss hides that child and clears the stored hit.
 */
using UnityEngine;

public class UIInteraction : MonoBehaviour {
    private UIInteraction interaction;
    private Collider hovered;
    public float distance = 20f;

    void Awake() {
        // FindObjectOfType returns one UIInteraction in the scene, which may be this one.
        interaction = (UIInteraction)FindObjectOfType(typeof(UIInteraction));
    }

    void Update() {
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        int layerMask = 1 << LayerMask.NameToLayer("3D GUI Object");
        if (Physics.Raycast(ray, out hit, 20f, layerMask)) {
            if (hovered != hit.collider) {
                transform.position = hit.collider.transform.position;
                interaction.gameObject.transform.GetChild(0).gameObject.SetActive(true);
                hovered = hit.collider;
            }
        } else {
            hovered = null;
            interaction.gameObject.transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    void OnClick() {
		// Sends the collider under the cursor; with nothing hovered there is nothing to send.
		if (hovered != null)
			Messenger<GameObject>.Broadcast("Interaction", hovered.gameObject, MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
