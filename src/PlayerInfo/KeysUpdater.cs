/*
 * Grants keys over time: on Init and on every update registered with Routiner, while the player
 * holds fewer than BalanceData.maxKeys and the unbiased clock has passed NewKeyTimestamp, it adds
 * one key and saves. A timestamp of -1 turns this off.
 */
using HG;
using UnityEngine;

namespace PlayerInfo
{
  public class KeysUpdater
  {

    Player player;

    public void Init(Player _player)
    {
      player = _player;

      Routiner.Instance.AddUpdated(OnUpdate);

      ProcessKeys();
    }

    private void ProcessKeys()
    {
      if (player.NewKeyTimestamp == -1)
        return;

      while (player.KeysAmount < BalanceData.maxKeys)
      {
        if (UnbiasedTime.Instance.Now() >= player.NewKeyTimestamp.ToDateTime())
        {
          // Advancing from the stored timestamp rather than from now lets one call grant several
          // overdue keys.
          player.NewKeyTimestamp = player.NewKeyTimestamp + Game.Balance.keyCooldown;
          player.AddKeys(1, true, "unregistered");
          player.save();
        }
        else
          break;
      }
    }

    private void OnUpdate()
    {
      ProcessKeys();
    }
  }
}
