/*
 * Spawns one random vehicle of the chosen type as a child of this object and sizes this object's
 * box collider to its mesh renderers.
 */
using UnityEngine;

public class SpawnRandomVehicle : MonoBehaviour
{
    public Vehicle.Type type;
	// Use this for initialization
	void Start ()
    {
        GameObject go = SingletonBehaviour<VehicleFactory>.instance.CreateRandom(1, type, false)[0];
        var renderers = go.GetComponentsInChildren<MeshRenderer>();
        var bounds = new Bounds(go.transform.position, Vector3.zero);
        for (int k = 0; k < renderers.Length; k++)
        {
               // Renderers whose name contains "shadow", in any letter case, are left out of the
               // bounds.
               if (!renderers[k].name.ToLower().Contains("shadow"))
                {
                    bounds.Encapsulate(renderers[k].bounds);
                }              
        }

        ((BoxCollider)collider).size = go.transform.InverseTransformDirection(bounds.size);
        ((BoxCollider)collider).center = go.transform.InverseTransformPoint(bounds.center);

        // The collider is measured before the vehicle is moved under this object.
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
	}
}
