/*
 * Empty component deriving from a persistent singleton base, adding no members.
 */
using UnityEngine;

public class AchievementManager : CustomUnitySingletonPersistent<AchievementManager>
{
}
