/*
 * Static helpers, most of them extension methods, for Transform axes, building and searching
 * hierarchies, angle math, debug printing, UI alpha and visibility, tween playback, URL loading
 * and reflection field access. The visibility helpers chain: setVisibleTween and setActiveTween
 * call playTween, which activates the object and starts each TweenMain through mPlay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System;

public static class Utils
{
	/// <summary>
	/// Each helper rebuilds the whole vector, because Transform's Vector3 properties return copies
	/// that can't be edited in place.
	/// </summary>
	public static void setPositionX (this Transform t, float newX) 
	{ 
    	t.position = new Vector3 (newX, t.position.y, t.position.z); 
	}
	
	public static void setPositionY (this Transform t, float newY) 
	{ 
    	t.position = new Vector3(t.position.x, newY, t.position.z); 
	}
	
	public static void setPositionZ (this Transform t, float newZ) 
	{ 
    	t.position = new Vector3 (t.position.x, t.position.y, newZ); 
	}
	
	
	public static void setLocalPositionX (this Transform t, float newX) 
	{ 
    	t.localPosition = new Vector3 (newX, t.localPosition.y, t.localPosition.z); 
	}
	
	public static void setLocalPositionY (this Transform t, float newY) 
	{ 
    	t.localPosition = new Vector3 (t.localPosition.x, newY, t.localPosition.z); 
	}
	
	public static void setLocalPositionZ (this Transform t, float newZ) 
	{ 
    	t.localPosition = new Vector3 (t.localPosition.x, t.localPosition.y, newZ); 
	}

	
	public static void shiftPositionX (this Transform t, float offsetX) 
	{ 
    	t.position = new Vector3 (t.position.x + offsetX, t.position.y, t.position.z); 
	}
	
	public static void shiftPositionY (this Transform t, float offsetY) 
	{ 
    	t.position = new Vector3(t.position.x, t.position.y + offsetY, t.position.z); 
	}
	
	public static void shiftPositionZ (this Transform t, float offsetZ) 
	{ 
    	t.position = new Vector3 (t.position.x, t.position.y, t.position.z + offsetZ); 
	}
	
	
	/// <summary>
	/// Euler helpers read back angles derived from the stored rotation, so untouched axes come back
	/// in Unity's 0 to 360 form.
	/// </summary>
	public static void setEulerX (this Transform t, float newX) 
	{ 
    	t.eulerAngles = new Vector3 (newX, t.eulerAngles.y, t.eulerAngles.z); 
	}
	
	public static void setEulerY(this Transform t, float newY) 
	{ 
    	t.eulerAngles = new Vector3(t.eulerAngles.x, newY, t.eulerAngles.z); 
	}
	
	public static void setEulerZ (this Transform t, float newZ) 
	{ 
    	t.eulerAngles = new Vector3 (t.eulerAngles.x, t.eulerAngles.y, newZ); 
	}
	
	
	public static void shiftEulerX (this Transform t, float offset) 
	{ 
    	t.eulerAngles = new Vector3 (t.eulerAngles.x + offset, t.eulerAngles.y, t.eulerAngles.z); 
	}
	
	public static void shiftEulerY(this Transform t, float offset) 
	{ 
    	t.eulerAngles = new Vector3(t.eulerAngles.x, t.eulerAngles.y + offset, t.eulerAngles.z); 
	}
	
	public static void shiftEulerZ (this Transform t, float offset) 
	{ 
    	t.eulerAngles = new Vector3 (t.eulerAngles.x, t.eulerAngles.y, t.eulerAngles.z + offset); 
	}


	/// <summary>
	/// Collects T from descendants but not from obj itself. Each direct child's
	/// GetComponentsInChildren covers that child and its subtree.
	/// </summary>
	public static T[] GetCompNoRoot<T>(this GameObject obj) where T : Component
	{
		List<T> list = new List<T>();
		foreach (Transform t in obj.transform) {
			T[] comps = t.GetComponentsInChildren<T>();
			if(comps != null)
			{
				foreach (T comp in comps) {
					list.Add(comp);
				}
			}
				
		}

	    return list.ToArray();
	}
	
	/// <summary>
	/// With a null parent, the object comes back unparented and without a RectTransform. Otherwise
	/// the local transform is reset and the parent's layer is copied.
	/// </summary>
	public static GameObject AddChild(this GameObject parent)
	{
		GameObject go = new GameObject();
		if (parent != null)
		{
			RectTransform rt = go.AddComponent<RectTransform>();
			rt.SetParent(parent.transform, false);
			rt.localPosition = Vector3.zero;
			rt.localRotation = Quaternion.identity;
			rt.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>
	/// SetParent keeps world position here, so the local transform is reset afterward to put the
	/// copy at the parent's origin.
	/// </summary>
	public static GameObject AddChild(this GameObject parent, GameObject prefab)
	{
		GameObject go = GameObject.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.SetParent(parent.transform);
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
	
	/// <summary>
	/// Zero sizeDelta with anchors from 0,0 to 1,1 stretches the child to fill its parent.
	/// </summary>
	public static GameObject AddChildEmpty(this GameObject parent, bool undo = true)
	{
		GameObject go = new GameObject();
		if (parent != null)
		{
			RectTransform rt = go.AddComponent<RectTransform>();
			rt.parent = parent.transform;
			rt.localPosition = Vector3.zero;
			rt.sizeDelta = new Vector2(0, 0);
			rt.anchorMin = new Vector2(0, 0);
			rt.anchorMax = new Vector2(1, 1);
			rt.localRotation = Quaternion.identity;
			rt.localScale = Vector3.one;
			go.name = "Empty";
			go.layer = parent.layer;
		}
		return go;
	}
	

	/// <summary>
	/// Checks the object first, then walks up its parents, and returns null if none has T.
	/// </summary>
	public static T FindInParents<T>(this GameObject go) where T : Component
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
		{
			Transform t = go.transform.parent;
			while (t != null && comp == null)
			{
				comp = t.gameObject.GetComponent<T>();
				t = t.parent;
			}
		}
		return comp;
	}
	
	
	/// <summary>
	/// Omitting defaultObject gives default(T). A stored value of another type makes the cast
	/// throw.
	/// </summary>
	public static T getProp<T>(this Dictionary<string, object> target, string prop, [Optional] T defaultObject) {
		return target.ContainsKey(prop) ? (T)target[prop]: defaultObject;
	}
	
	/// <summary>
	/// Reading Renderer.material gives this renderer its own material instance, so shared materials
	/// keep their alpha.
	/// </summary>
	public static void SetAlpha(GameObject gameObj, float alphaValue)
	{
		Material mat = gameObj.GetComponent<Renderer>().material;		
		Color newColor = mat.color;		
		newColor.a = alphaValue;		
		mat.color = newColor;
	}
	
	/// <summary>
	/// Mathf.Sign returns 1 for zero, so parallel vectors give a positive angle.
	/// </summary>
	public static float SignedAngleBetween(Vector3 a, Vector3 b, Vector3 n)
	{
		float angle = Vector3.Angle(a, b);
		float sign = Mathf.Sign(Vector3.Dot(n, Vector3.Cross(a, b)));
		return angle * sign;
	}
	
	/// <summary>
	/// Scales to the range -1 to 1, so 90 degrees gives 0.5.
	/// </summary>
	public static float SignedAngleNormalizedBetween(Vector3 a, Vector3 b, Vector3 n)
	{
		return SignedAngleBetween(a, b, n) / 180f;
	}
	
	/// <summary>
	/// Wraps the angle through atan2 of its sine and cosine, so 270 becomes -90.
	/// </summary>
	public static float NormalizeAngleDeg(float value)
	{
		value *= Mathf.Deg2Rad;
		return Mathf.Atan2(Mathf.Sin(value), Mathf.Cos(value)) * Mathf.Rad2Deg;
	}
	
    /// <summary>
    /// For example, (10, 350) wraps -340 to 20.
    /// </summary>
    public static float ShortAngleDifDeg(float val1, float val2) {
        return NormalizeAngleDeg(val1 - val2);
    }
	
	/// <summary>
	/// Minutes, seconds and hundredths: 75.5 gives 75/60 = 1, 75 % 60 = 15 and 7550 % 100 = 50, so
	/// the result is 01:15:50.
	/// </summary>
	public static string FormatSeconds(float time)
	{
		return string.Format("{0:D2}:{1:D2}:{2:D2}", ((int)time / 60), ((int)time % 60), ((int)(time * 100) % 100));
	}
	
	/// <summary>
	/// Backslashes and single quotes are escaped so the URL stays inside the quoted JavaScript
	/// string.
	/// </summary>
	public static void OpenURL(string url)
	{
		Debug.Log("Open Url: " + url);
		if (Application.isWebPlayer)
		{
			string escapedUrl = url == null ? string.Empty : url.Replace("\\", "\\\\").Replace("'", "\\'");
			Application.ExternalEval("window.location='" + escapedUrl + "';");
		}
		else
		{
			Application.OpenURL(url);
		}
	}
	
	/// <summary>
	/// The local rotation is zeroed while measuring and restored afterward. The box starts with
	/// zero size at the mean of the renderer centers, grows to hold every renderer, and is then
	/// made relative to the object's position.
	/// </summary>
	public static Bounds getGameObjectBounds(this GameObject gObject) {
        Vector3 initialAngle = gObject.transform.localEulerAngles;
		gObject.transform.localEulerAngles = Vector3.zero; // null the angles for the duration of the bounding box getting
		Vector3 v = Vector3.zero;
		Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);
		int count = 0; // the get center won't work because of shadow object.
		foreach (Renderer r in gObject.transform.GetComponentsInChildren<Renderer>()) {
			v += r.bounds.center;
			count++;
		}
		if (count > 0)
	    {
    		v /= count;
		}
		
		bounds.center = v;
		foreach (Renderer r in gObject.transform.GetComponentsInChildren<Renderer>()) {
			bounds.Encapsulate(r.bounds);
		}
		
		bounds.center -= gObject.transform.position;
		gObject.transform.localEulerAngles = initialAngle;

		return bounds;
	}
	
	public static Vector3 DirectMultiply(this Vector3 a, Vector3 b)
	{
		return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
	}
	
	public static Vector3 DirectDivide(this Vector3 a, Vector3 b)
	{
		return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
	}

	/// <summary>
	/// Prints each argument through ToStringR, separated by spaces, as one Debug.Log line.
	/// </summary>
	public static void log(this MonoBehaviour objecBehaviour, params System.Object[] pObjects)
	{
		log(pObjects);
	}

	public static void log(params System.Object[] pObjects)
	{
		string content = string.Empty;
		foreach (object o in pObjects) {
			content += o.ToStringR() + " ";
		}
		Debug.Log(content);
    }

	/// <summary>
	/// Types already in listing stop the recursion. Each level passes down its own copy of the
	/// list, so sibling properties don't see each other's types.
	/// </summary>
	public static string ToStringR(this System.Object mObject, List<Type> listing = null)
	{
		if (mObject == null)
		{
			return "NULL";
		}
		// Primitives, strings and other simple types print directly, and so does a type already
		// being listed further up. Other objects list their properties, recursing into each value.
		if (Type.GetTypeCode(mObject.GetType()) != TypeCode.Object || listing != null && listing.Contains(mObject.GetType()))
		{
			return mObject.ToString();
		}
		listing = new List<Type>(listing ?? new List<Type>()) { mObject.GetType() };
		
		string result = "Object["+mObject.GetType()+"]{";
		System.ComponentModel.PropertyDescriptorCollection properties = System.ComponentModel.TypeDescriptor.GetProperties(mObject);      
		foreach (System.ComponentModel.PropertyDescriptor property in properties)      
		{              
			string name = property.Name;           
			object value = property.GetValue(mObject);
			result += name + ":" + value.ToStringR(listing) + ",";
		}
		result += "}";
		
		return result;
	}
	
	public static GameObject GetSelectedCanvas(bool createIfMissing)
	{
		return null;
	}

	
	/// <summary>
	/// callback is cleared after the first tween, so it fires once, or right away if there are no
	/// tweens.
	/// </summary>
	public static void playTween(this GameObject gObject, bool forward = true, Action<GameObject> callback = null, bool reset = true, float delay = -1)
	{
		gObject.SetActive(true);
		var tweenComponents = gObject.GetComponents<UnityEngine.UI.TweenMain>();
		if (tweenComponents != null && tweenComponents.Length > 0)
		{
			foreach (var tween in tweenComponents) {
				tween.mPlay(forward, callback, reset, delay, true);
				callback = null;
			}
		}
		else if (callback != null)
		{
			callback(gObject);
		}
	}


	/// <summary>
	/// A negative delay keeps the tween's own delay, and a given delay is put back when the tween
	/// finishes. The end listener removes itself, so it fires only once.
	/// </summary>
	public static void mPlay(this UnityEngine.UI.TweenMain tween, bool forward = true, Action<GameObject> endCallback = null, bool reset = true, float delay = -1, bool clearActions = true)
	{
		float savedDelay = tween.delay;
		if (delay >= 0)
		{
			tween.delay = delay;
		}
		if (clearActions)
		{
			tween.OnFinished.RemoveAllListeners();
		}
		UnityAction endAction = null;
		endAction = () => {
			tween.OnFinished.RemoveListener(endAction);
			if (endCallback != null)
			{
				endCallback(tween.gameObject);
			}
			tween.delay = savedDelay;
		};
		if (reset)
		{
			// Resetting starts forward play at 0 and reverse play at 1, so the full range plays.
			tween.tweenFactor = forward ? 0 : 1;
		}

		tween.OnFinished.AddListener(endAction);
		if (forward)
		{
			tween.PlayForward();
		}
		else
		{
			tween.PlayReverse();
		}
	}
	
	public static void setVisible(this GameObject gObject)
	{
		gObject.SetActive(true);
		Utils.SetUIAlpha(gObject, 1);
	}

	public static bool isForward(this UnityEngine.UI.TweenMain tween)
	{
		return tween.amountPerDelta > 0;
	}

	/// <summary>
	/// Shows unless already active and playing forward. Hides by playing in reverse and then
	/// deactivating, unless a reverse play is already running. Neither path resets the factor.
	/// </summary>
	public static void setVisibleTween(this GameObject gObject, bool value = true)
	{
		var t = gObject.GetComponent<UnityEngine.UI.TweenMain>();
		if ( t != null)
		{
			if (value)
			{
				if (!gObject.activeSelf || (t.enabled && !t.isForward()))
				{
					gObject.playTween(true, null, false, -1);
				}
			}
			else
			{
				if (gObject.activeSelf)
				{
					if ((t.enabled && t.isForward()) || !t.enabled)
					{
						gObject.playTween(false, (a) => { gObject.SetActive(false); }, false, -1);
					}
				}
			}
		}
		else
		{
			gObject.SetActive(value);
		}
	}

	/// <summary>
	/// Hiding deactivates at once, without a reverse tween.
	/// </summary>
	public static void setActiveTween(this GameObject gObject, bool active, bool forward = true, Action<GameObject> callback = null, bool reset = true, float delay = -1)
	{
		if (active)
		{
			gObject.playTween(forward, callback, reset, delay);
		}
		else
		{
			gObject.SetActive(false);
		}
	}

	/// <summary>
	/// A CanvasGroup takes priority over a Graphic. Objects with neither are left unchanged.
	/// </summary>
	public static void SetUIAlpha(this GameObject gObject, float alpha)
	{
		if (gObject.GetComponent<CanvasGroup>())
		{
			gObject.GetComponent<CanvasGroup>().alpha = alpha;
		}
		else if (gObject.GetComponent<Graphic>())
		{
			Color c = gObject.GetComponent<Graphic>().color;
			c.a = alpha;
			gObject.GetComponent<Graphic>().color = c;
		}
	}

	public static void SetActive(this GameObject[] gameObjects, bool value)
	{
		foreach (GameObject gameObject in gameObjects)
		{
			gameObject.SetActive(value);
		}
	}

	/// <summary>
	/// endAction receives the WWW once the download completes, whether or not it succeeded.
	/// </summary>
	public static void loadAssetFromUrl(this MonoBehaviour gObject, string url, Action<WWW> endAction)
	{
		gObject.StartCoroutine(loadAsset(url, endAction));
	}
	
	private static IEnumerator loadAsset(string url, Action<WWW> endAction)
	{
		WWW wwwData = new WWW(url);
		yield return wwwData;
		if (endAction != null)
		{
			endAction(wwwData);
		}
	}

    #region Serialize
    /// <summary>
    /// Type.GetField(string) finds only public fields. A missing field yields null, which makes
    /// GetValue's unboxing cast throw.
    /// </summary>
    public static T GetReference<T>(this object inObj, string fieldName) where T : class {
		return GetField(inObj, fieldName) as T;
	}

	public static T GetValue<T>(this object inObj, string fieldName) where T : struct {
		return (T)GetField(inObj, fieldName);
	}
	
	public static void SetField(this object inObj, string fieldName, object newValue) {
		System.Reflection.FieldInfo fieldInfo = inObj.GetType().GetField(fieldName);
		if (fieldInfo != null) {
			// Convert.ChangeType converts newValue to the field's type first, so a double can set
			// an int field.
			fieldInfo.SetValue(inObj,  System.Convert.ChangeType(newValue, fieldInfo.FieldType));
		}
	}

	public static object GetField(this object inObj, string fieldName) {
		object objRef = null;
		System.Reflection.FieldInfo fieldInfo = inObj.GetType().GetField(fieldName);
		if (fieldInfo != null) {
			objRef = fieldInfo.GetValue(inObj);
		}
		return objRef;
	}

	/// <summary>
	/// Pads the list up to index and then overwrites that slot, so a list of two with index 4 gains
	/// three filler items. Filler is default(T) for value types and new T() otherwise.
	/// </summary>
	public static void AddAt<T> (this List<T> mList, int index, T value) where T : new() 
	{
		while (mList.Count <= index) {
			mList.Add (default (T) != null ? default (T) : new T());
		}
		mList [index] = value;
	}

	/// <summary>
	/// Pads with empty strings, because string has no parameterless constructor.
	/// </summary>
	public static void AddAt(this List<string> mList, int index, string value) 
	{
		while (mList.Count <= index) {
			mList.Add(string.Empty);
		}
		mList[index] = value;
	}
    #endregion
}
