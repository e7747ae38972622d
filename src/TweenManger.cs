/*
 * Declares a singleton type through CustomSingleton, with no members of its own.
 */
using UnityEngine;

public class TweenManger : CustomSingleton<TweenManger> {
	
}
