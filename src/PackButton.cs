using UnityEngine;
using UnityEngine.UI;

public class PackButton : MonoBehaviour
{
	public Text title;
	public GameObject[] locked;
	public GameObject[] free;

	/// <summary>
	/// Like LevelButton.setButton: sets the looks, then replaces every click listener so repeated
	/// setup never stacks handlers.
	/// </summary>
	public void setButton(int index, bool isActive, System.Action<int> click)
	{
		// Titles are one-based, e.g. index 0 shows "Pack 1".
		title.text = "Pack " + (index + 1);
		Utils.SetActive(locked, !isActive);
		Utils.SetActive(free, isActive);

		GetComponent<Button>().onClick.RemoveAllListeners();
		GetComponent<Button>().onClick.AddListener(() => click(index));
	}
}
