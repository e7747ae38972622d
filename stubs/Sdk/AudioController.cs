// Stands in for the audio toolkit's AudioController, as SoundManager and PlayMusicOnEnable call it: it keeps
// each category's volume and which audio ids play ("AmbianceMusic1" is in "Music", every other id in
// "Sound"), and prints each change. No sound is made.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class AudioController
{
	private static readonly Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();
	private static readonly HashSet<string> playing = new HashSet<string>();
	private static string music;

	public static void SetCategoryVolume(string category, float volume)
	{
		float old;
		if (categoryVolumes.TryGetValue(category, out old) && old == volume) return;
		categoryVolumes[category] = volume;
		Engine.Print("[Audio] " + category + " volume " + volume.ToString(CultureInfo.InvariantCulture));
	}

	/// <summary>Plays the id as the music, in place of the music that played.</summary>
	public static void PlayMusic(string audioID)
	{
		if (music != null) playing.Remove(music);
		music = audioID;
		playing.Add(audioID);
		Engine.Print("[Audio] music " + describe(audioID));
	}

	public static void Play(string audioID)
	{
		playing.Add(audioID);
		Engine.Print("[Audio] play " + describe(audioID));
	}

	public static void Stop(string audioID, float fadeOut)
	{
		if (audioID == music) music = null;
		if (playing.Remove(audioID))
			Engine.Print("[Audio] stop " + audioID + " (fade out " + fadeOut.ToString(CultureInfo.InvariantCulture) + " s)");
	}

	public static bool IsPlaying(string audioID)
	{
		return playing.Contains(audioID);
	}

	private static string categoryOf(string audioID)
	{
		return audioID == "AmbianceMusic1" ? "Music" : "Sound";
	}

	private static string describe(string audioID)
	{
		string category = categoryOf(audioID);
		float volume;
		if (!categoryVolumes.TryGetValue(category, out volume)) volume = 1;
		return audioID + " (" + category + ", volume " + volume.ToString(CultureInfo.InvariantCulture) + ")";
	}

	internal static void ResetState()
	{
		categoryVolumes.Clear();
		playing.Clear();
		music = null;
	}
}
