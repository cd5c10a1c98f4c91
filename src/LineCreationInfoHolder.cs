/*
 * Keeps the recorded winning chains as a JSON string in a serialized field and hands that string
 * out as the solution data.
 */
using Line;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class LineCreationInfoHolder : GameplaySavingManager, ISolutionDataProvider {
    [SerializeField]
    private string chainsInfoString;
    
    public string SerializedSolution {
        get { return chainsInfoString; }
    }
    
    public override void SaveGameplay() {
        chainsInfoString = JsonConvert.SerializeObject(chainsInfo);
    }
}
