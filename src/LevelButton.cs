/*
 * Shows one level slot as a two-digit number, locked or free visuals and filled stars, and wires
 * its click to a callback given the slot index.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
    public Text title;
    public GameObject[] locked;
    public GameObject[] free;
    public UIDynamicTable stars;
    public GameObject unlockButton;

    public void setButton(int index, bool isFree, int starsNumber, System.Action<int> clickAction)
    {
        updateButton(index, isFree, starsNumber);

        GetComponent<Button>().onClick.RemoveAllListeners();
        // Listeners are cleared first so repeated setButton calls do not stack callbacks.
        GetComponent<Button>().onClick.AddListener(() => clickAction(index) );
    }

    public void updateButton(int index, bool isFree, int starsNumber)
    {
		// The zero-based index shows one-based and padded: 0 becomes "01", 9 becomes "10".
		title.text = (index + 1).ToString("00");
        Utils.SetActive(locked, !isFree);

        if (!isFree)
            title.gameObject.SetActive(false);

        Utils.SetActive(free, isFree);
        if (isFree)
            title.gameObject.SetActive(true);

        for (int i = 0; i < stars.elementsList.Count; i++)
        {
            CustomToggleElements star = stars.elementsList[i].GetComponent<CustomToggleElements>();

            // With starsNumber 2, stars 0 and 1 are on and the rest off.
            star.value = i < starsNumber;
        }
    }

    /// <summary>
    /// The unlock button follows ad video availability every frame.
    /// </summary>
    void Update()
    {
        if (GlobalAdManager.Instance.hasVideo() != unlockButton.activeSelf)
        {
            unlockButton.SetActive(GlobalAdManager.Instance.hasVideo());
        }
    }
}
