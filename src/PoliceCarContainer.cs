/*
 * Collects direct children carrying a PoliceCar once on Awake, and reactivates every direct child,
 * police car or not, on each enable.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoliceCarContainer : MonoBehaviour {
    internal List<Transform> policeCars = new List<Transform>();
    
	void Awake () {
        foreach (Transform trans in transform)
        {
            if (trans.GetComponent<PoliceCar>() != null)
            {
                policeCars.Add(trans);
            }
        }
    }

    private void OnEnable()
    {
        foreach (Transform trans in transform)
        {
            trans.gameObject.SetActive(true);
        }
    }
}
