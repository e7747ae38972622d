/*
 * Drives a two-step picker: packs first, then the levels of the chosen pack. Pack and level
 * buttons get clickPack and clickLevel as callbacks; an active pack tweens the packs view out,
 * then fills the level buttons with active state and stars. An active level is stored and the
 * garage screen opens, while a locked one can be unlocked by watching a video ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelect : MonoBehaviour {
    public GameObject packsObject;
    public GameObject levelsObject;
    public UIDynamicTable packsTable;
    public UIDynamicTable levelsTable;

    /// <summary>
    /// Forwarded to DataManager rather than stored here.
    /// </summary>
    int currentPack
    {
        get
        {
            return DataManager.Instance.currentPack;
        }
        set
        {
            DataManager.Instance.currentPack = value;
        }
    }

    void Start() {
    }

    /// <summary>
    /// Each enable returns to the packs view and refreshes every pack button's active state.
    /// </summary>
    void OnEnable()
    {
        Utils.setVisible(packsObject);
        levelsObject.SetActive(false);

        for(int i = 0; i < packsTable.elementsList.Count; i++)
        {
            packsTable.elementsList[i].GetComponent<PackButton>().setButton(i, DataManager.Instance.isPackActive(i), clickPack);
        }
    }

    public void clickPack(int index)
    {
        if (DataManager.Instance.isPackActive(index))
        {
            currentPack = index;

            Utils.playTween(packsObject, false, delegate (GameObject a)
            {
                packsObject.SetActive(false);
                Utils.playTween(levelsObject, true);

                // Runs only after the packs tween completes; stars are read at the level's
                // normalized index.
                for (int i = 0; i < levelsTable.elementsList.Count; i++)
                {
                    levelsTable.elementsList[i].GetComponent<LevelButton>().setButton(i, DataManager.Instance.isLevelActive(currentPack, i), DataManager.Instance.persistentObject.starsLevels[DataManager.Instance.getLevelNormal(i)], clickLevel);
                }
            });
        }
    }

    public void clickLevel(int index)
    {
        // A locked level with no video available does nothing.
        if (DataManager.Instance.isLevelActive(currentPack, index))
        {
            DataManager.Instance.currentLevel = index;
            UserInterface.Instance.changeScreen(ScreenName.Garage);
        } else 
        if (GlobalAdManager.Instance.hasVideo())
        {
            GlobalAdManager.Instance.showVideoAds(delegate ()
            {
                // Runs only when the ad callback fires; the one button is redrawn in place instead
                // of rebuilding the table.
                DataManager.Instance.unlockLevel(currentPack, index);
                levelsTable.elementsList[index].GetComponent<LevelButton>().updateButton(index, DataManager.Instance.isLevelActive(currentPack, index), DataManager.Instance.persistentObject.starsLevels[DataManager.Instance.getLevelNormal(index)]);
            }, "unlock_level");
        }
    }

    public void backToPanels()
    {
        Utils.playTween(levelsObject, false, delegate (GameObject a)
        {
            levelsObject.SetActive(false);
            Utils.playTween(packsObject, true);
        });
    }
}
