/*
 * Declares a plain class with no members, so it holds no state or behaviour.
 */
using UnityEngine;
using SimpleJSON;

public class StoreUtil {
}
