/*
 * Creates a Zirconia instance named after this GameObject, asks it to check the license, and logs
 * the numeric code it reports back.
 */
using UnityEngine;

public class InitZirconia : MonoBehaviour {

    private Zirconia zirconia;

    void Start()
    {
         zirconia = new Zirconia(gameObject.name);

        Debug.Log("############# Zirconia Initialized");
        zirconia.CheckLicense(false,false);
    }

    void Update() // each game frame
    {
    }

    void OnZirconiaCallback(string str) // receive result from Java / Obj-C
    {
        // A non-numeric string makes Convert.ToInt32 throw a FormatException; only code 0 counts
        // as licensed.
        int result = System.Convert.ToInt32(str);

        if (result == 0)

            Debug.Log("The Application is Licensed - Return Code: " + str);
        else
            Debug.Log("The Application is NOT Licensed - Return Code: " + str);

    }
}
