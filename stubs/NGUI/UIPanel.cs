// Stand-in for NGUI's UIPanel: the component that batches and clips the widgets below it. Scripts
// only look it up and remove it, so it holds nothing.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}
