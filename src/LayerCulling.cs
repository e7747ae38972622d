/*
 * Limits how far the camera draws one chosen layer.
 */
using UnityEngine;

public class LayerCulling : MonoBehaviour 
{
	public int layer1Index;
	public int layer1Distance;
	void Start()
	{
		// One entry per layer; zeros keep the far clip plane.
		float[] layerCullDistances = new float[32];
		layerCullDistances[layer1Index] = layer1Distance;
		GetComponent<Camera>().layerCullDistances = layerCullDistances;
	}
}
