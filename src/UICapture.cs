/*
 * Shows enemy progress as "caught/created" in a child UILabel, counting Messenger's "CreateEnemy"
 * and "CatchEnemy" messages. The listeners are added in Awake and removed in OnDestroy.
 */
using UnityEngine;

public class UICapture : MonoBehaviour {
		
		private int count;
		private int total;
		
		private UILabel m_label;
		
		void Awake()
		{
				Messenger.AddListener("CreateEnemy", OnCreateEnemy);
				Messenger.AddListener("CatchEnemy", OnCatchEnemy);
		}
		
		void OnDestroy()
		{
				Messenger.RemoveListener("CreateEnemy", OnCreateEnemy);
				Messenger.RemoveListener("CatchEnemy", OnCatchEnemy);
		}
		// Use this for initialization
		void Start () 
		{
			m_label = GetComponentInChildren<UILabel>();
		}
		
		void OnCreateEnemy()
		{
			total++;
		}
		
		void OnCatchEnemy()
		{
			count++;
		}
		
		// Update is called once per frame
		void Update () 
		{
			if(m_label)
			{
				m_label.text = count + "/" + total;
			}
		}
}
