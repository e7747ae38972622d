/*
 * Scene navigation behind a lock, allowing one transition at a time and releasing it when the
 * transition's completion callback runs.
 */
using UnityEngine;

public class TransitionManager : CustomUnitySingletonPersistent<TransitionManager>
{
    public Transition transition;
    internal bool isLocked;

    protected override void Start()
    {
        transition.gameObject.SetActive(false);
    }

    public void navigateToScene(string sceneName)
    {
        // Calls made while a transition runs are dropped, not queued.
        if (!isLocked)
        {
            isLocked = true;
            transition.loadScene(sceneName, endTransition);
        }
    }

    void endTransition()
    {
        isLocked = false;
    }
}
