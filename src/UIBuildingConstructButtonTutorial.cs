using UnityEngine;

public class UIBuildingConstructButtonTutorial : MonoBehaviour
{
}
