// Stand-in for NGUI's UIGrid: lays its children out in cells, left to right then down a line every
// maxPerLine (0: a single line), in sibling order or by name when sorted; inactive children are
// skipped when hideInactive. Before its Start, Reposition only asks for a layout.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;
	public bool sorted;
	public bool hideInactive = true;
	public bool repositionNow;

	bool m_started;

	void Start()
	{
		m_started = true;
		Layout();
	}

	void Update()
	{
		if (repositionNow) Layout();
	}

	public void Reposition()
	{
		if (m_started) Layout();
		else repositionNow = true;
	}

	void Layout()
	{
		repositionNow = false;
		List<Transform> cells = new List<Transform>();
		foreach (Transform child in transform)
			if (!hideInactive || child.gameObject.activeSelf) cells.Add(child);
		if (sorted) cells.Sort((a, b) => string.Compare(a.name, b.name));
		int x = 0, y = 0;
		foreach (Transform cell in cells)
		{
			cell.localPosition = new Vector3(cellWidth * x, -cellHeight * y, cell.localPosition.z);
			if (++x == maxPerLine)
			{
				x = 0;
				y++;
			}
		}
	}
}
