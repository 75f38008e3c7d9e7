using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// The Plaza's editor. A click on a figure (UIInteraction's "Interaction") selects it; a part button
/// (named hat, head, torso or legs) dresses it in that part of the next minifig the player may use:
/// the defaults and the unlocked minifigs. Save keeps the figures for the user's save; ResetCustom
/// puts back the last saved ones.
/// </summary>
public class UICustomMinifig : MonoBehaviour
{
	public CustomMinifig[] figures;

	/// <summary>
	/// The minifig each figure wears until the player saves one; their parts are always at hand.
	/// </summary>
	public string[] defaults;

	private CustomMinifigData[] m_saved;
	private CustomMinifig m_selected;

	void Awake()
	{
		Messenger<GameObject>.AddListener("Interaction", OnInteraction);
		Messenger.AddListener("Unselected", OnUnselected);
		User.onWillSave += HandleUserWillSave;

		CustomMinifigData[] saved = SingletonBehaviour<User>.instance.GetCustomMinifigs();
		m_saved = new CustomMinifigData[figures.Length];
		for (int i = 0; i < figures.Length; i++)
		{
			string id = defaults[i];
			m_saved[i] = i < saved.Length ? saved[i] : new CustomMinifigData { hat = id, head = id, torso = id, legs = id };
		}
	}

	void OnDestroy()
	{
		Messenger<GameObject>.RemoveListener("Interaction", OnInteraction);
		Messenger.RemoveListener("Unselected", OnUnselected);
		User.onWillSave -= HandleUserWillSave;
	}

	void Start()
	{
		ResetCustom();
	}

	private void OnInteraction(GameObject obj)
	{
		m_selected = obj.GetComponent<CustomMinifig>();
	}

	private void OnUnselected()
	{
		m_selected = null;
	}

	/// <summary>
	/// Sent by the part buttons, with the button.
	/// </summary>
	private void Change(GameObject button)
	{
		if (m_selected == null) return;

		List<string> ids = new List<string>(defaults);
		foreach (GameObject prefab in SingletonBehaviour<MinifigFactory>.instance.prefabs)
		{
			if (SingletonBehaviour<User>.instance.GetMinifigUnlocked(prefab.name) && !ids.Contains(prefab.name)) ids.Add(prefab.name);
		}

		PropertyInfo part = typeof(CustomMinifigData).GetProperty(button.name);
		int next = (ids.IndexOf((string)part.GetValue(m_selected.data, null)) + 1) % ids.Count;
		part.SetValue(m_selected.data, ids[next], null);
		m_selected.Dress(m_selected.data);
	}

	private void Save()
	{
		for (int i = 0; i < figures.Length; i++)
		{
			m_saved[i] = figures[i].data.Clone();
		}
		SingletonBehaviour<User>.instance.Save();
	}

	private void ResetCustom()
	{
		for (int i = 0; i < figures.Length; i++)
		{
			figures[i].Dress(m_saved[i].Clone());
		}
	}

	private void HandleUserWillSave(UserData data)
	{
		data.customMinifigs = m_saved;
	}
}
