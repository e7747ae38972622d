/*
 * Opens the stored url through UtilParking.OpenURL whenever OnClick runs on an enabled component.
 */
using UnityEngine;

public class ButtonSimpleUrl : MonoBehaviour 
{
    public string url = string.Empty;

    // Use this for initialization
    void Start () {
	
	}

    void OnClick()
    {
        if (!enabled)
            return;

        UtilParking.OpenURL(url);
    }
}
