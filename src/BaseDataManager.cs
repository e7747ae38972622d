using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The saved game: loaded from a file in persistentDataPath on waking, or made new on the first
/// launch, and saved when the app pauses or quits.
/// </summary>
public class BaseDataManager : CustomUnitySingletonPersistent<BaseDataManager> {

	const string saveFileName = "PersistentObjectData.xml";

	static readonly XmlSerializer serializer = new XmlSerializer(typeof(PersistentObjectData));

	public PersistentObjectBaseData persistentObject;

	string savePath { get { return Application.persistentDataPath + "/" + saveFileName; } }

	protected override void CustomAwake()
	{
		if(File.Exists(savePath))
		{
			using(FileStream stream = File.OpenRead(savePath))
			{
				persistentObject = (PersistentObjectData)serializer.Deserialize(stream);
			}
		}
		else
		{
			// A new save gets the store's start coins and diamonds once the settings are loaded.
			persistentObject = new PersistentObjectData();
			persistentObject.initialize();
		}
	}

	void OnApplicationPause(bool paused)
	{
		if(paused)
		{
			save();
		}
	}

	void OnApplicationQuit()
	{
		save();
	}

	void save()
	{
		using(FileStream stream = File.Create(savePath))
		{
			serializer.Serialize(stream, persistentObject);
		}
	}
}
