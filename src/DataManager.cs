/*
 * Keeps the current pack, level and car selection and reads and writes level progress in a saved
 * PersistentObjectData. Levels are stored in flat arrays indexed by pack * 9 + level. The number
 * of playable packs depends on a locally stored update level. The navigation methods move
 * currentPack and currentLevel within the unlocked range.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml.Serialization;
using UnityEngine;

public class DataManager : BaseDataManager{
    public const int globalMaxPacks = 4;
    public const int levelsPerPack = 9;
    public const int globablTotalLevels = 36;

    internal bool isMenuActive;
    internal bool isMoreGamesActive;

    internal int currentPack;
    internal int currentLevel;
    internal int currentCar;

    internal List<object> sceneParams = new List<object>();

    public static new DataManager Instance{get{return (DataManager)_instance;}}
    
    public int maxPacks{
        get{
            // Two packs are always available, plus one per update level, up to 4. For example, an
            // update level of 1 gives 3 packs and 27 levels.
            return Mathf.Clamp(2 + LocalDataManager.Instance.localData.gameUpdateLevel,0,globalMaxPacks);
        }
    }
    public int totalLevels{
        get{
            return maxPacks * levelsPerPack;
        }
    }
    public new PersistentObjectData persistentObject{
        get{
            return base.persistentObject as PersistentObjectData;
        }
    }

    public int maxHealth{
        get{
            return 3;
        }
    }

    public int currentLevelNormal{
        get{
            // Flat index. For example, pack 1 and level 3 give 12.
            return currentLevel + levelsPerPack*currentPack;
        }
    }

    public decimal totalStars{
        get{
            // Stars are counted only for unlocked levels within the available packs.
            int total = 0;
            for (int i = 0; i < totalLevels; i++) {
                if(persistentObject.unlockLevels[i])
                    total += persistentObject.starsLevels[i];
            }
            return total;
        }
    }

    public void resetProgress(){
        persistentObject.resetProgress();
    }

    public void levelComplete(int place){
        // Keeps the best star result. The next level is unlocked by flat index, so finishing the
        // last level of a pack unlocks the first level of the next pack.
        persistentObject.starsLevels[currentLevelNormal] = Mathf.Max(place,persistentObject.starsLevels[currentLevelNormal]);
        persistentObject.unlockLevels[currentLevelNormal + 1] = true;
    }

    public void setNextLevel(){
        // At the last level of the last available pack neither branch applies, and the position
        // stays unchanged.
        if(currentPack < maxPacks - 1 && currentLevel == (levelsPerPack - 1)){
            currentPack++;
            currentLevel = 0;
        }
        else if(currentLevel < (levelsPerPack -1)){
            currentLevel++;
        }
    }

    public bool isPackActive(int pack){
        return pack < maxPacks;
    }

    public bool isLevelActive(int pack, int level){
        // Pack 0 level 0 is always playable, even with an empty unlock array.
        return pack == 0 && level == 0 || persistentObject.unlockLevels[pack * levelsPerPack + level];
    }

    public void setLastLevel(){
        // Scans from the highest pack and level downwards. Because 0,0 is always active, the scan
        // always selects something.
        for (int i = maxPacks -1; i >= 0; i--) {
            if(isPackActive(i)){
                for (int j = levelsPerPack-1; j >= 0; j--) {
                    if(isLevelActive(i,j)){
                        currentPack = i;
                        currentLevel = j;
                        return;
                    }
                }
            }
        }
    }

    public void onPurchase(){
        // The flag is saved, so the Spender event is sent at most once per saved profile.
        if(!persistentObject.analyticsUserType){
            persistentObject.analyticsUserType = true;
            AnalyticsManager.Instance.SendEventHit("Spender", new Dictionary<string, object>()
            {
                {"Spender",1}
            });
        }
    }

    public int getLevelNormal(int i){
        return currentPack * levelsPerPack + i;
    }

    public bool isLastLevel{
        get{
            return currentLevel == (levelsPerPack-1) && currentPack == maxPacks-1;
        }
    }

    public void unlockLevel(int pack,int level){
        // Unlocking clears any earlier star count for that level.
        persistentObject.starsLevels[pack * levelsPerPack + level] = 0;
        persistentObject.unlockLevels[pack * levelsPerPack + level] = true;
    }

    public void unlockAllLevels(){
        for (int i = 0; i < totalLevels; i++) {
            persistentObject.unlockLevels[i] = true;
        }
    }
}

[System.Serializable]
public class PersistentObjectData : PersistentObjectBaseData{
    public int steerType = 0;
    public bool cameraType = false;
    public bool[] boughtCars = new bool[30];
    /// <summary>
    /// One spare slot lets levelComplete on the final level write index 36 without going out of
    /// bounds.
    /// </summary>
    public bool[] unlockLevels = new bool[DataManager.globablTotalLevels + 1];
    public int[] starsLevels = new int[DataManager.globablTotalLevels + 1];

    public int steerPosition = 1;
    public float steerSensitivity = 0.5f;
    public bool showCompleteTutorial = true;

    public PersistentObjectData(){}

    public void resetProgress(){
        // Progress and purchased cars are replaced with fresh arrays. Steering, camera and
        // tutorial settings are left unchanged.
        unlockLevels = new bool[DataManager.globablTotalLevels + 1];
        starsLevels= new int[DataManager.globablTotalLevels + 1];
        boughtCars = new bool[30];
    }
}
