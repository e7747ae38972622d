/*
 * Keeps one component of type T alive across scene loads: the first object to run Awake claims the
 * static instance and runs CustomAwake if enabled, and later ones log a warning and destroy their
 * game object. Instance falls back to searching the scene when nothing has claimed it.
 */
using UnityEngine;

public abstract class CustomUnitySingletonPersistent<T> : MonoBehaviour where T : Component
{
    protected static T _instance;

    public static bool hasInstance = false;

    protected CustomUnitySingletonPersistent()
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
        DontDestroyOnLoad(gameObject);

        if (_instance == null)
        {
            _instance = this as T;
            hasInstance = true;

            // CustomAwake runs only for an enabled component; a disabled first instance still
            // claims _instance.
            if (enabled)
            {
                CustomAwake();
            }
        }
        else
        {
            Debug.LogWarning(gameObject.scene.name + ": duplicated " + _instance.GetType().ToString() + " instance found, this shouldn't happen... persistent is " + TransitionManagerAsyncAwait.sceneNamePersistentLocal);
            Destroy(this.gameObject);
        }
    }

    protected virtual void CustomAwake()
    {
    }

    protected virtual void Start()
    {
    }
}
