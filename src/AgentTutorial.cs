using UnityEngine;

public class AgentTutorial : MonoBehaviour
{
}
