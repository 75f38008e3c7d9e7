/*
 * Chooses which way the ladder's EaseBetweenAngle turns from the side of the parent's right axis
 * that the given point lies on. The choice is made only while the ladder rests at minAngle.
 */
using UnityEngine;

public class RotateLadder : MonoBehaviour
{
	EaseBetweenAngle ease;
    void Awake()
    {
        ease = GetComponent<EaseBetweenAngle>();
    }
    public void Direction(Vector3 vec)
    {
        Vector3 directionToTarget = vec - transform.position;
	    directionToTarget.Normalize();
        float dotProduct = Vector3.Dot(transform.parent.transform.right, directionToTarget);
        if(ease.CurrentAngle == ease.minAngle)
        {
            if (dotProduct < 0)
            {
                ease.inverseAngle = true;
            }
            else
            {
                ease.inverseAngle = false;
            }
                   
        }
 
    }

}
