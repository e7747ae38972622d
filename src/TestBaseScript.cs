using UnityEngine;

public class TestBaseScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Logs every frame whether a rewarded video is ready.
        print(UnityAdsManager.Instance.hasVideo());
    }

    public void showVideo()
    {
        UnityAdsManager.Instance.showVideo(null);
    }
}
