// Stand-in for NGUI's UICheckbox: a toggle, or a radio button when radioButtonRoot is set (checking
// one unchecks the others under the same root, inactive ones too, and a radio button cannot be
// unchecked unless optionCanBeNone). A click toggles it. Each change sends functionName(bool) to
// eventReceiver when one is set. Until its Start, setting isChecked only sets startsChecked.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public bool startsChecked;
	public Transform radioButtonRoot;
	public bool optionCanBeNone;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	bool m_checked;
	bool m_started;

	public bool isChecked
	{
		get { return m_started ? m_checked : startsChecked; }
		set
		{
			if (!m_started) startsChecked = value;
			else if (value || optionCanBeNone || radioButtonRoot == null) Set(value);
		}
	}

	void Start()
	{
		m_started = true;
		if (startsChecked) Set(true);
	}

	void OnClick()
	{
		if (enabled) isChecked = !isChecked;
	}

	void Set(bool state)
	{
		if (!m_started)
		{
			startsChecked = state;
			return;
		}
		if (m_checked == state) return;
		if (state && radioButtonRoot != null)
		{
			foreach (UICheckbox other in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
				if (other != this && other.radioButtonRoot == radioButtonRoot) other.Set(false);
		}
		m_checked = state;
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, state, SendMessageOptions.DontRequireReceiver);
	}
}
