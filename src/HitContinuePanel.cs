/*
 * Keeps the ads button shown only while the ad manager reports a video available, rechecking every
 * frame and toggling only on change.
 */
using UnityEngine;
using UnityEngine.UI;

public class HitContinuePanel : MonoBehaviour
{
    public GameObject adsButton;    

    private void OnEnable()
    {
    }

    void Update()
    {
        if (adsButton.activeSelf != GlobalAdManager.Instance.hasVideo())
        {
            adsButton.SetActive(GlobalAdManager.Instance.hasVideo());
        }
    }

    private readonly string[] titleStrings = { "CRASHED", "Time over", "Busted", "Cargo Dropped" };
}
