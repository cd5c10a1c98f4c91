using System.Collections.Generic;
using Line;
using UnityEngine;

public abstract class GameplaySavingManager : MonoBehaviour {
    [SerializeField]
    private bool saveSolution;
    protected List<ChainCreationInfo> chainsInfo = new List<ChainCreationInfo>();
    
    /// <summary>
    /// Only chains that consume energy become part of the stored solution; all other chains are
    /// dropped here. A rewind past the addition takes the chain out, so only the run that wins is saved.
    /// </summary>
    public void AddChainInfo(ChainCreationInfo info, bool consumesEnergy) {
        if (!consumesEnergy) {
            return;
        }
        
        chainsInfo.Add(info);
        CALRIVAN.Game.Instance.TimeManager.RememberAction(new ReversingTimeAction(() => chainsInfo.Remove(info)));
    }
    
    public abstract void SaveGameplay();
    
    /// <summary>
    /// With saveSolution off, nothing subscribes to winning, so this component never saves
    /// anything.
    /// </summary>
    private void Start() {
        if (!saveSolution) {
            return;
        }
        
        CALRIVAN.Game.Instance.getManager().OnWinning += ActionsOnLevelWinning;
        CALRIVAN.Game.Instance.LevelManager.GameplaySavingManager = this;
    }
    
    private void ActionsOnLevelWinning() {
        foreach (ChainController chain in CALRIVAN.Game.Instance.LevelManager.LineChains) {
            ChainCreationInfo info = chain.MyInfo;
            // Chains still standing at the win get the win time as their end, so their hints are
            // removed at that moment.
            info.destructionTime = CALRIVAN.Game.Instance.LevelManager.LevelTime;
            
            AddChainInfo(info, chain.ConsumesEnergy);
        }
        
        SaveGameplay();
    }
}
