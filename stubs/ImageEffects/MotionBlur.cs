// Stand-in for the standard assets' MotionBlur image effect: nothing is rendered, so it holds nothing.
using UnityEngine;

public class MotionBlur : MonoBehaviour
{
}
