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
        print(PersistentLocalSingleton<UnityAdsManager>.Instance.hasVideo());
    }

    public void showVideo()
    {
        PersistentLocalSingleton<UnityAdsManager>.Instance.showVideo(null);
    }
}
