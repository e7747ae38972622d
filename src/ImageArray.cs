using UnityEngine;

public class ImageArray : MonoBehaviour
{
	public int startIndex;
	public Texture2D[] textures;
	
	void Awake()
	{
		index = startIndex;
	}
	
	private int _index;
	private Sprite sprite;
	public int index
	{
		get	{  return _index;  }
		set {
		    // Clamps to a valid slot, so out-of-range values pick the first or last texture.
		    _index = Mathf.Clamp(value, 0, textures.Length-1);
			// Every set builds a new sprite covering the whole texture, with its pivot at the
			// centre, and destroys the one built before.
			if (sprite != null) Destroy(sprite);
			GetComponent<UnityEngine.UI.Image>().sprite = sprite = Sprite.Create(textures[_index], new Rect(0,0,textures[_index].width,textures[_index].height), new Vector2(0.5f,0.5f));
		}
	}
}
