// Stand-in for Stan's Assets' Ultimate Mobile managers: unpaid, records achievements (not the vendor's code).
using System.Collections.Generic;
using SA.Pattern;

public class UM_InAppPurchaseManager : NonMonoSingleton<UM_InAppPurchaseManager>
{
	public bool IsConnected;
	public List<string> Purchased = new List<string>();

	public static UM_InAppPurchaseManager Client { get { return Instance; } }

	public void Connect() { IsConnected = true; }
	public bool IsProductPurchased(string id) { return Purchased.Contains(id); }
}

public class UM_GameServiceManager : NonMonoSingleton<UM_GameServiceManager>
{
	public List<string> UnlockedAchievements = new List<string>();

	public void UnlockAchievement(string id) { UnlockedAchievements.Add(id); }
}
