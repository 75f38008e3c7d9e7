using UnityEngine;

/// <summary>
/// The tutorial's guide.
/// </summary>
public class UITutorialAvatar : MonoBehaviour
{
	public void SetPose(AvatarPose pose)
	{
	}
}
