/*
 * Tags an object with one of three custom variant kinds.
 */
using UnityEngine;

public class UICustom : MonoBehaviour
{
    public enum Custom 
    { 
        Custom_0,
        Custom_1,
        Custom_2
    }

    public Custom type;
}
