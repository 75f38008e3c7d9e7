using UnityEngine;

public class UICameraEnableDisable : MonoBehaviour
{
}
