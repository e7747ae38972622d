/// <summary>
/// Names the scene that holds the game's local singletons.
/// </summary>
public static class TransitionManagerAsyncAwait
{
	public static string sceneNamePersistentLocal = "GameScene";
}
