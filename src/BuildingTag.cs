/*
 * Marks a spawned building model with its type, category and a settable purchased flag.
 */
using UnityEngine;

public class BuildingTag : MonoBehaviour
{
    public BuildingType type;
    public BuildingCategory category;

    private bool m_purchased = false;
    public bool purchased
    {
        get { return m_purchased; }
        set { m_purchased = value; }
    }
}
