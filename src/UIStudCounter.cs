/*
 * Each frame, copies the studs of a StudCounter, found once in Awake, plus "$" into the label;
 * with no counter the label stays unchanged.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class UIStudCounter : MonoBehaviour {
	StudCounter studCounter;
	private UILabel m_label;

	void Awake() {
		m_label = GetComponent<UILabel>();
		if( null == studCounter )
		{
			studCounter = FindObjectOfType(typeof(StudCounter)) as StudCounter;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(studCounter)
		{
			m_label.text = studCounter.studs + "$";
		}
	}
}
