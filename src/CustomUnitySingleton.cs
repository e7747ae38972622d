using System;
using UnityEngine;

public abstract class CustomUnitySingleton<T> : MonoBehaviour where T : Component
{
    protected static T _instance;

    public static bool hasInstance = false;

    protected CustomUnitySingleton()
    {
    }

    // This way when the class is accessed for the first time, the null check is performed
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this as T;
            hasInstance = true;

            if (enabled)
            {
                CustomAwake();
            }

            // removing on debug because interferring with instant game load in editor, also its harmless
            #if !UNITY_EDITOR
            if (!gameObject.scene.name.Equals(TransitionManagerAsyncAwait.sceneNamePersistentLocal))
            {
                Debug.LogWarning(gameObject.scene.name + ": duplicated " + _instance.GetType().ToString() + " instance found, this shouldn't happen... persistent is " + TransitionManagerAsyncAwait.sceneNamePersistentLocal);
            }
            #endif
        }
        else
        {
            Destroy(this.gameObject); // just cleanup and user to search warning above
        }
    }

    protected virtual void CustomAwake()
    {
    }

    protected virtual void Start()
    {
    }

    private void OnDestroy()
    {
        // A duplicate destroyed in Awake leaves the instance in place.
        if (_instance != this)
            return;
        _instance = null;
        hasInstance = false;
    }
}
