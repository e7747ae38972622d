/*
 * Controls music and sound through two AudioController categories and keeps their volumes in the
 * persistent data. Start applies the saved volumes and starts the ambient track. The volume
 * properties write both the saved value and the live category volume. pauseAllMusic mutes both
 * categories without changing the saved values, and restoreMusic reapplies the saved values.
 */
using UnityEngine;

public class SoundManager : CustomUnitySingletonPersistent<SoundManager>
{
	internal bool isPaused = false;
    
    public void pauseAllMusic() {
		// The flag lets restoreMusic act only after a pause; the saved volumes stay as they were.
		isPaused = true;
		AudioController.SetCategoryVolume(musicCategoryName, 0);
		AudioController.SetCategoryVolume(soundCategoryName, 0);
	}

	public void restoreMusic() {
		// Without a prior pause this does nothing, so it never overrides volumes set while not
		// paused.
		if (isPaused) {
			isPaused = false;
			AudioController.SetCategoryVolume(musicCategoryName, DataManager.Instance.persistentObject.musicVolume);
			AudioController.SetCategoryVolume(soundCategoryName, DataManager.Instance.persistentObject.soundVolume);
		}
	}

    #region Settings

    private const string startMusicName = "AmbianceMusic1";
    private const string musicCategoryName = "Music";
    private const string soundCategoryName = "Sound";

    public float musicVolume {
        get {
            return DataManager.Instance.persistentObject.musicVolume;
        }
        set {
            DataManager.Instance.persistentObject.musicVolume = value;
            AudioController.SetCategoryVolume(musicCategoryName, value);
            // Any volume change also starts the ambient track again if it is not playing, even
            // when the new volume is 0.
            if (!AudioController.IsPlaying(startMusicName)) {
                AudioController.PlayMusic(startMusicName);
            }
        }
    }

    public float soundVolume {
        get {
            return DataManager.Instance.persistentObject.soundVolume;
        }
        set {
            DataManager.Instance.persistentObject.soundVolume = value;
            AudioController.SetCategoryVolume(soundCategoryName, value);
        }
    }

    public bool musicEnabled {
        get {
            // Music counts as enabled only above 0.1, so a saved volume of 0.05 reads as off.
            return DataManager.Instance.persistentObject.musicVolume > 0.1f;
        }
        set {
            // Turning music on sets full volume 1 and turning it off sets 0, so any level in
            // between is lost.
            musicVolume = value ? 1 : 0;
        }
    }

    public bool soundEnabled {
        get {
            return DataManager.Instance.persistentObject.soundVolume > 0.1f;
        }
        set {
            soundVolume = value ? 1 : 0;
        }
    }

    #endregion
    #region Unity Methods

    protected override void Start() {
        AudioController.SetCategoryVolume(musicCategoryName, DataManager.Instance.persistentObject.musicVolume);
        AudioController.SetCategoryVolume(soundCategoryName, DataManager.Instance.persistentObject.soundVolume);
        AudioController.PlayMusic(startMusicName);
    }

    #endregion

    #region Public Methods
    public void restartMusic() {
        AudioController.PlayMusic(startMusicName);
    }
    #endregion
}
