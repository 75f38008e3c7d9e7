using UnityEngine;

/// <summary>
/// The tutorial's guide: it greets (Hey) while the arrow shows, and rests (None) otherwise.
/// </summary>
public class UITutorialAvatar : MonoBehaviour
{
	private AvatarPose m_pose = AvatarPose.None;

	public AvatarPose pose { get { return m_pose; } }

	public void SetPose(AvatarPose pose)
	{
		m_pose = pose;
	}
}
