/*
 * Persistent singleton that declares no members beyond those its generic base supplies.
 */
using UnityEngine;

public class RevMobCustomManager : CustomUnitySingletonPersistent<RevMobCustomManager> {
}
