/*
 * Shows the price of the enclosing neighborhood, followed by "$", on a sibling label every frame.
 * The text turns red when the user's studs fall short of that price. Both references are found
 * once in Start, and Update does nothing if either is missing.
 */
using UnityEngine;

public class UINeighborhoodCost : MonoBehaviour
{
	private Neighborhood m_neighborhood;
	private UILabel m_label;
	
	void Start()
	{
		m_neighborhood = transform.GetComponentInParents<Neighborhood>();
		m_label = gameObject.GetComponent<UILabel>();
	}
	
	void Update()
	{
		if (null != m_neighborhood && null != m_label)
		{
			m_label.text = SingletonBehaviour<NeighborhoodController>.instance.GetPrice(m_neighborhood.neighborhoodId) + "$";
			// Red only when the difference is negative. For example, 300 studs against a price of
			// 500 gives -200, so red. A balance equal to the price stays white.
			m_label.color = (SingletonBehaviour<User>.instance.GetStuds() - SingletonBehaviour<NeighborhoodController>.instance.GetPrice(m_neighborhood.neighborhoodId)) < 0 ? Color.red : Color.white;
		}
	}
}
