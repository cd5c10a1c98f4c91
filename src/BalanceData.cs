/*
 * Holds fixed economy numbers: dust rewards and prices, billing packs, key amounts and cooldown,
 * video bonus timing, and failure counts for solution help.
 */
using UnityEngine;

public class BalanceData	
{
	public readonly int	skipPrice = 30;
	public readonly int	perfectReward 	= 1;
	public readonly int	lockedReward 	= 6;
	public readonly int	sunReward 		= 10;
	public readonly int	videoReward 	= 10;

    public int[] billingDustBase = { 100, 300, 500 };
    public int[] billingDustBonus = { 0 , 100, 250};

	public readonly int keysForPurchaseAmount	= 10;
	public readonly int keysForPurchaseDustPrice= 25;

	public readonly int keyCooldown 			= 60;
	/// <summary>
	/// maxKeys is static, so it is set before any instance field runs; this gives 15 + 5 = 20.
	/// </summary>
	public readonly int keysStartingAmount 		= maxKeys + 5; // fuck safe locker mechanics, give people what they want 

	public static readonly int maxKeys 			= 15;

	float dustPerKey			=> (float) keysForPurchaseDustPrice / keysForPurchaseAmount;
	/// <summary>
	/// dustPerKey is 25 / 10 = 2.5, so 10 / 2.5 = 4 keys per video, rounded up when the result is
	/// not whole.
	/// </summary>
	public int keysPerVideo		=> Mathf.CeilToInt ( videoReward / dustPerKey );
	public int keysTutorialDustReward => keysForPurchaseDustPrice;

	public readonly int videoFirstMultiplier = 3;
	public readonly int videoFirstDelaySeconds = 16 * 60 * 60; // 16 hours

    public int failsToShowSolutionHint = 5;
    public int failsToShowSolutionTutorial = 10;
}
