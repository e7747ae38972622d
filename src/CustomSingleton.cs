/*
 * Holds one ScriptableObject instance per T, created by CreateInstance when the static field
 * initializes and returned by Instance.
 */
using UnityEngine;

public abstract class CustomSingleton<T> : ScriptableObject where T : ScriptableObject
{

    protected CustomSingleton()
    {
    }

    protected static readonly T _instance = CreateInstance<T>();


    public static bool hasInstance = true;

    public static T Instance
    {
        get
        {
            return _instance;
        }
    }
}
