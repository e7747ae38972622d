/*
 * A UI Graphic that builds no vertices, so it draws nothing and carries only a hand-cursor flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIButtonCollider : UnityEngine.UI.Graphic
{
	public bool showHandCursor;

	protected override void Start () {}

	protected override void OnFillVBO (List<UIVertex> vbo) {}
}
