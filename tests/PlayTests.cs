using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
	[Fact]
	public void PlayingALevelToTheSpotWinsAndStoresTheStars()
	{
		ToTitle();
		ToLevel();
		Run("press GasPedal", "wait 1", "release GasPedal", "move Car0 0 0 20 90", "wait 6");
		Assert.True(Active("CompletePanel"));
		Assert.Equal(3, Data.persistentObject.starsLevels[0]);
		Assert.True(Data.persistentObject.unlockLevels[1]);
	}
}
