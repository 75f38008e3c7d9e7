// Stand-in for the Zirconia licence check plug-in. There is no licence server: every check is
// refused with code 11 (not purchased), sent as "OnZirconiaCallback" to the named object. It has no
// way to answer 0 (licensed).
using UnityEngine;

public class Zirconia
{
	const string NotPurchased = "11";

	readonly string m_callbackObjectName;

	public Zirconia(string callbackObjectName)
	{
		m_callbackObjectName = callbackObjectName;
	}

	public void CheckLicense(bool checkLocalOnly, bool dontUseThread)
	{
		GameObject receiver = GameObject.Find(m_callbackObjectName);
		if (receiver == null)
		{
			Debug.LogWarning("Zirconia: no object named " + m_callbackObjectName + " to answer");
			return;
		}
		receiver.SendMessage("OnZirconiaCallback", NotPurchased, SendMessageOptions.DontRequireReceiver);
	}
}
