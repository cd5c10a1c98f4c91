/*
 * Shows a progress bar filling toward the next key and a label for the key state, both read from
 * the game's current player. Start sets the bar at once and subscribes to key changes. After that,
 * Update eases the bar and checks the label every frame and again on each key change event. The
 * button opens the key purchase dialog.
 */
using HG;

public class KeysBarController: UnityEngine.MonoBehaviour
{
	[UnityEngine.SerializeField] private InterpolatedProgressBar	progressBar;
	[UnityEngine.SerializeField] private UILabel					nextLabel;

	private PlayerInfo.Player	player;
	private bool				isMaxKeys;

	private void Start()
	{
		player	= Game.Instance.Player;

		progressBar.setValueInstantly (GetProgress());

		player.OnKeysChanged += OnKeysChanged;
	}

	private void OnDestroy()
	{
		if (player != null)
		{
			player.OnKeysChanged -= OnKeysChanged;
		}
	}

	private void OnKeysChanged()
	{
		Update();
	}

	private void Update()
	{
		UpdateProgressBar();
		UpdateLabel();
	}

	private void UpdateProgressBar()
	{
		progressBar.setValue( GetProgress() );
	}

	/// <summary>
	/// A timestamp of -1 gives a full bar. Otherwise the result is the elapsed share of the
	/// cooldown. For example, a cooldown of 600 with 150 seconds left gives (600 - 150) / 600 =
	/// 0.75.
	/// </summary>
	private float GetProgress()
	{
		if (player.NewKeyTimestamp == -1)
		{
			return 1;
		}
		else
		{
			long remainingUnix = player.NewKeyTimestamp - UnbiasedTime.Instance.Now().ToUnixTime();
			return ( Game.Balance.keyCooldown - remainingUnix ) / (float) Game.Balance.keyCooldown;
		}
	}

	private void UpdateLabel()
	{
		// The label text is written only when the max-keys state differs from the cached flag,
		// which starts false.
		if (isMaxKeys != player.IsMaxKeys())
		{
			isMaxKeys = player.IsMaxKeys();
			if (isMaxKeys)
			{
				nextLabel.text = HGLocalization.Instance.getByTag( "keys_max" );
			}
			else
			{
				nextLabel.text = HGLocalization.Instance.getByTag( "keys_next" );
			}
		}
	}

	public void OnPressedButton()
	{
		DialogsManager.CreateKeysPurchaseDialog();

	}
}
