using PlayerInfo;

public class PlayerProfileTests
{
	[Fact]
	public void SavedPlayerReloadsWithItsProgress()
	{
		TestHost.Fresh();
		Player player = HG.Game.Instance.Player;
		int keys = player.KeysAmount;
		player.addDust(40);
		player.SpendKeys(1);
		player.updateLevelInfo(new EndLevelInfo("level_02", "galaxy_1", 12, 2, false, true));
		player.setCompletedReason("level_02", DustReason.Perfect);
		player.SetGalaxyUnlocked(2);
		player.save();

		Player loaded = Player.load();
		Assert.Equal(player.DustAmount, loaded.DustAmount);
		Assert.True(loaded.DustAmount >= 40);
		Assert.Equal(keys - 1, loaded.KeysAmount);
		Assert.Equal(player.NewKeyTimestamp, loaded.NewKeyTimestamp);
		PlayerLevelInfo level = loaded.getInfoByName("level_02");
		Assert.Equal(2, level.StarsCount);
		Assert.Equal(12, level.EnergyUsedMin);
		Assert.True(level.isCompleted());
		Assert.True(loaded.isReasonCompleted("level_02", DustReason.Perfect));
		Assert.True(loaded.IsGalaxyUnlocked(2));
		Assert.False(loaded.IsGalaxyUnlocked(3));
	}
}
