using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds number copies of its element, as children of this object.
/// </summary>
public class UIDynamicTable : MonoBehaviour
{
	public GameObject element;
	public int number;
	public List<GameObject> elementsList = new List<GameObject>();

	/// <summary>
	/// Adds copies until there are number of them, and destroys the ones past number.
	/// </summary>
	public void refresh()
	{
		while(elementsList.Count < number)
		{
			GameObject copy = Utils.AddChild(gameObject, element);
			copy.name = element.name + elementsList.Count;
			copy.SetActive(true);
			elementsList.Add(copy);
		}

		while(elementsList.Count > number)
		{
			Destroy(elementsList[elementsList.Count - 1]);
			elementsList.RemoveAt(elementsList.Count - 1);
		}
	}
}
