/*
 * Each frame, once local data has loaded, shows the persisted diamond count in the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrencyPanel : MonoBehaviour {
    public Text coinsLabel;

    void Update () {
        if (LocalDataManager.Instance.isDataLoaded)
        {
            coinsLabel.text = DataManager.Instance.persistentObject.diamonds.ToString();
        }
    }
}
