/// <summary>
/// One approach of an intersection: the joints that open and close together.
/// </summary>
[System.Serializable]
public class TrafficDirection
{
	public TrackJoint[] joints;
}
