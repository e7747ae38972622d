/*
 * Keeps one object of type T alive across scene loads. The first instance claims the static slot
 * and waits for LocalDataManager's local data before calling CustomStart. Later copies destroy
 * themselves.
 */
using UnityEngine;

public abstract class PersistentLocalSingleton<T> : MonoBehaviour where T : Component
{
	protected static T _instance;
	public static bool hasInstance;
	
	public static T Instance
	{
		get
		{
			// If _instance is empty, for example when it is read before any Awake, Instance
			// searches the scene.
			if(_instance == null)
			{
				_instance = FindObjectOfType<T>();
			}
			
			return _instance;
		}
	}

	private void Awake()
	{
		if (!this.name.Equals(typeof(T).Name))
		{
			this.name = typeof(T).Name;
		}

		DontDestroyOnLoad(gameObject);
		
		if (_instance == null)
		{
			_instance = this as T;
            hasInstance = true;
            CustomAwake();
            // CustomStart runs only if this object is still enabled once the local data arrives.
            LocalDataManager.Instance.getLocalData(() => {
                if (enabled)
                {
                    CustomStart();
                }
            });
        }
        else{
			DestroyImmediate(gameObject);
		}
	}

    protected virtual void CustomAwake()
    {
    }

    protected virtual void CustomStart()
    {

    }
    protected virtual void Start()
    {

    }
}
