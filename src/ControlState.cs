/// <summary>
/// The controls a minigame is played with, as the pause menu shows them.
/// </summary>
public enum ControlState
{
	Accelerometer,
	TouchControl,
	defaultControl,
}
