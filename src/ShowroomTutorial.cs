using UnityEngine;

public class ShowroomTutorial : MonoBehaviour
{
}
