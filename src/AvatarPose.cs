/// <summary>
/// The tutorial avatar's poses.
/// </summary>
public enum AvatarPose
{
	None,
	Hey,
}
