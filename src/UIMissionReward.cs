/*
 * Fills a reward popup with either a minifig model or a studs graphic under target, and switches
 * the optional button icon sprite to match. CreateMinifig also records the minifig on User as the
 * last one unlocked.
 */
using UnityEngine;

//post mission information
public class UIMissionReward : MonoBehaviour 
{
    public UILabel label;

    public GameObject prefabStud;
    public Transform target;

    public UISprite buttonIcon;

	
	//minifig icon future GUI
    public void CreateMinifig(string id)
    {
        //create minifig
        GameObject go = SingletonBehaviour<MinifigFactory>.instance.Create(id);
        if (null != go)
        {
            go.transform.parent = target;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.Euler(0, 180, 0);
            go.transform.localScale = Vector3.one * 140;

            go.SetLayerRecursively(LayerMask.NameToLayer("3D GUI Object"));
        }

        // buttonIcon is optional, so it is changed only when assigned.
        if (buttonIcon)
        {
            buttonIcon.transform.localPosition = new Vector3(-3f, 3f, 0f);
            buttonIcon.spriteName = "minifigMenuIcon";
        }
        // Recorded even when the factory returned no model.
        SingletonBehaviour<User>.instance.lastMinifigUnlocked = id;
    }

    public void CreateStuds(int amount)
    {
        GameObject go = Instantiate(prefabStud, target.position, Quaternion.identity) as GameObject;
        go.transform.parent = target;
        // The studs sit 50 units above target, and their label is turned 90 degrees about Y.
        go.transform.localPosition = new Vector3(0, 50, 0);
        go.transform.localScale = Vector3.one;

        UILabel labelTmp = go.GetComponentInChildren<UILabel>();
        labelTmp.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
        labelTmp.text = amount.ToString();

        if (buttonIcon)
        {
            buttonIcon.transform.localPosition = new Vector3(0f, 0f, 0f);
            buttonIcon.spriteName = "tickIcon";
        }
    }
}
