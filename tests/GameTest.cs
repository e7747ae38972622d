using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's singletons are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scenes as `dotnet run --project example` does, with saved data in a folder of the
/// test's own, and drives them with the typed commands; the output is kept for the checks.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "parking-tests", Guid.NewGuid().ToString("N"));
	readonly StringWriter output = new StringWriter();

	static GameTest() { Scenes.Register(); }

	protected GameTest() { Engine.Out = output; }

	public void Dispose()
	{
		Engine.Out = Console.Out;
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}

	/// <summary>Everything printed since the last call.</summary>
	protected string Output()
	{
		string text = output.ToString();
		output.GetStringBuilder().Clear();
		return text;
	}

	protected void Start(string scene = "Preloader", RuntimePlatform platform = RuntimePlatform.Android)
	{
		Engine.Start(scene, platform, dataPath);
	}

	protected void Run(params string[] commands)
	{
		foreach (string command in commands) Assert.True(Engine.Execute(command), command + "\n" + output);
	}

	/// <summary>Starts the game and waits for the title screen.</summary>
	protected void ToTitle(RuntimePlatform platform = RuntimePlatform.Android)
	{
		Start("Preloader", platform);
		Run("wait 3");
		Assert.NotNull(GameObject.Find("TitleScreen"));
	}

	/// <summary>From the title screen: level select, a pack, a level, the garage, play.</summary>
	protected void ToLevel(int pack = 0, int level = 0)
	{
		Run("click LevelSelectButton", "wait 1", "click Pack" + pack, "wait 1", "click Level" + level, "wait 3", "click PlayButton", "wait 3");
		Assert.NotNull(GameObject.Find("HudPanel"));
	}

	/// <summary>Drives the car through the spots of the level on screen and holds it in the parking place.</summary>
	protected void Win()
	{
		Run("press GasPedal", "wait 0.5", "release GasPedal");
		string car = Hud.playercar.currentSkin.name;
		foreach (ParkingSpot spot in Hud.currentLevel.parkingSpotArray)
		{
			Vector3 p = spot.transform.position;
			Run(string.Format(CultureInfo.InvariantCulture, "move {0} {1} {2} {3} {4}", car, p.x, p.y, p.z, spot.transform.eulerAngles.y), "wait 0.5");
		}
		Run("wait 6");
		Assert.True(Active("CompletePanel"));
	}

	protected static T Find<T>(string name) where T : Component { return Engine.Named(name, false).GetComponent<T>(); }
	protected static bool Active(string name) { return GameObject.Find(name) != null; }
	protected static DataManager Data { get { return DataManager.Instance; } }
	protected static GameHud Hud { get { return GameHud.Instance; } }

	/// <summary>The hits recorded in the analytics stand-in's cache file.</summary>
	protected string[] Hits()
	{
		string file = Path.Combine(dataPath, "GUA-offline-queue.dat");
		if (!File.Exists(file)) return new string[0];
		using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
		using (StreamReader reader = new StreamReader(stream))
			return reader.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries);
	}
}
