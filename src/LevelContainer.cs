/*
 * Holds the scene's level and map objects, returns the level at DataManager's normalized index,
 * and shows one level or map at a time.
 */
using UnityEngine;

public class LevelContainer : CustomUnitySingleton<LevelContainer>
{
	public GameObject[] mapObjects;
	public LevelClass[] levelArray;

    public LevelClass currentLevel
    {
        get
        {
            return levelArray[DataManager.Instance.currentLevelNormal];
        }
    }

    public void setActiveLevel(int levelIndex)
    {
        for (int i = 0; i < levelArray.Length; i++)
        {
            levelArray[i].gameObject.SetActive((i == levelIndex)); 
        }
    }

	public void setActiveMap(GameObject mapObject)
	{
		foreach (GameObject map in mapObjects) 
		{
			map.SetActive(false);		
		}

		// Activated after the loop so the chosen map stays on even if it is in mapObjects.
		mapObject.SetActive (true);
	}
}
