/// <summary>
/// Gives each derived type T one instance, built by its parameterless constructor when the static
/// field initializes and returned by Instance.
/// </summary>
public abstract class CustomSimpleSingleton<T> where T : class, new()
{
    protected CustomSimpleSingleton()
    {
    }

    protected static readonly T _instance = new T();

    public static bool hasInstance = true;

    public static T Instance
    {
        get
        {
            return _instance;
        }
    }
}
