/*
 * On-screen debug buttons cycle through the car objects with one visible at a time, or load the
 * MafiaCity scene.
 */
using UnityEngine;

public class NextCar : MonoBehaviour {

    public GameObject[] cars;

    /// <summary>
    /// Index of the visible car, shared by Start and SelectNext.
    /// </summary>
    private int i;

    void OnGUI()
    {
        if (GUI.Button(new Rect(Screen.width / 2 - 100, Screen.height - 70, 200, 50), "ChangeCar"))
        {
            SelectNext();
        }

        if (GUI.Button(new Rect(100, 70, 200, 50), "Go to City"))
        {
            clickStart();
        }
    }


    /// <summary>
    /// Hides every car, then shows the first and resets i to match it.
    /// </summary>
    void Start () {
        i = 0;
        while (i <= cars.Length - 1)
        {
            cars[i].gameObject.SetActive(false);
            i++;
        }

        cars[0].gameObject.SetActive(true);
        i = 0;
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void SelectNext()
    {
        cars[i].gameObject.SetActive(false);
        // Wraps from the last car back to the first: with 3 cars, i goes 0, 1, 2, 0.
        if (i == (cars.Length - 1)) 
        {
            i = 0;
        }
        else
        {
            i++;
        }
        cars[i].gameObject.SetActive(true);
    }

    public void clickStart()
    {
        TransitionManager.Instance.navigateToScene("MafiaCity");
    }
}
