/*
 * Saving manager whose SaveGameplay override performs no work.
 */
using UnityEngine;
using CALRIVAN;

public class GameplaySaving : GameplaySavingManager
{
    [SerializeField]
	LevelsInfo data;



    public override void SaveGameplay()
    {
    }
}
