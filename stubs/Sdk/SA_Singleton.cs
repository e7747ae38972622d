// Stands in for SA_Singleton<T>, the singleton base shared by the billing, Facebook and native
// plug-ins (UM_InAppPurchaseManager, SPFacebook, ImmersiveMode, UM_NotificationController, IOSNativeSettings).
// One plain instance per type, made on first use and dropped by SdkConsole.Reset.
public abstract class SA_Singleton<T> where T : SA_Singleton<T>, new()
{
	public static T Instance
	{
		get
		{
			object instance;
			if (!SdkConsole.Singletons.TryGetValue(typeof(T), out instance))
			{
				instance = new T();
				SdkConsole.Singletons[typeof(T)] = instance;
			}
			return (T)instance;
		}
	}
}
