/*
 * Reads the recorded solution for the loaded level as a JSON list of chain records. Each frame it
 * shows hint lines joining consecutive worlds of each chain, from three level seconds before the
 * chain's creation until its destruction time. New lines fade in along alphaCurve and take
 * readyToDrawColor a quarter second before the chain is due. A rewind removes every line and keeps
 * hints off.
 */
using System.Collections.Generic;
using Line;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class HintPlayer : MonoBehaviour {
    private const float timeShiftBefore = 3f;
    private const float colorChangeTime = 0.25f;
    private const float timeShiftAfter = 0f;
    
    [SerializeField]
    private GameObject linePrefab;
    [SerializeField]
    private LevelsInfo levelData;
    [SerializeField]
    private bool showHints;
    [SerializeField]
    private AnimationCurve alphaCurve;
    [SerializeField]
    private Color readyToDrawColor;
    [SerializeField]
    private Material dustBgMaterial;
    [SerializeField]
    private GameObject solutionInProgress;
    
    private bool isOff = true;
    private bool offByRewinding = false;
    
    private List<ChainCreationInfo> hintsData;
    private Dictionary<ChainCreationInfo, List<WorldTrackingLine>> linesForShow
        = new Dictionary<ChainCreationInfo, List<WorldTrackingLine>>();
    private Dictionary<int, WorldController> allWorldsByIds = new Dictionary<int, WorldController>();
    
    /// <summary>
    /// True when hints were switched on through the setter or the inspector flag, unless a rewind
    /// has happened; nothing here clears offByRewinding.
    /// </summary>
    public bool IsEnabled {
        get {
            return (!isOff || showHints) && !offByRewinding;
        }
        set {
            isOff = !value;
        }
    }
    
    private WorldTrackingLine CreateLine(WorldController w1, WorldController w2) {
        if (w1 == null || w2 == null) {
            Debug.LogError("World is null for WorldTrackingLine");
            return null;
        }
        
        GameObject lineObj = Instantiate(linePrefab);
        WorldTrackingLine worldLine = lineObj.GetComponent<WorldTrackingLine>();
        worldLine.FirstWorld = w1;
        worldLine.SecondWorld = w2;
        return worldLine;
    }
    
    private void TurnOff() {
        offByRewinding = true;
        DestroyLines();
    }
    
    private void DestroyLines() {
        if (hintsData == null) {
            return;
        }
        
        foreach(ChainCreationInfo h in hintsData) {
            if (linesForShow.ContainsKey(h)) {
                DestroyLinesForKey(h);
            }
        }
    }
    
    private void Start() {
        // A missing entry leaves hintsData null, so Update draws nothing even if showHints keeps
        // IsEnabled true.
        LevelData data = levelData.Data(Application.loadedLevelName);
        if (data == null) {
            IsEnabled = false;
            Debug.LogWarning("Hints not found!");
            return;
        }
        
        hintsData = JsonConvert.DeserializeObject<List<ChainCreationInfo>>(data.solution);
        CALRIVAN.Game.Instance.getManager().OnRewindingBegan += TurnOff;
        
        IsEnabled = CALRIVAN.Game.Instance.HintsShown;
        if (IsEnabled) {
            GameObject.Find("background_level1").GetComponent<SpriteRenderer>().material = dustBgMaterial;
            solutionInProgress.SetActive(true);
        }
        
        // Worlds sharing an id overwrite each other, keeping the last one found.
        WorldController[] allWorlds = FindObjectsOfType<WorldController>();
        foreach(WorldController world in allWorlds) {
            allWorldsByIds[world.WorldIdOnLevel] = world;
        }
    }
    
    private void Update() {
        if (!IsEnabled) {
            return;
        }
        
        if (hintsData == null) {
            return;
        }
        LevelManager levelManager = CALRIVAN.Game.Instance.LevelManager;
        
        float localLevelTime = levelManager.LevelTime;
        foreach(ChainCreationInfo h in hintsData) {
            // With creationTime 10 and destructionTime 20, lines appear once level time passes 7
            // and stay until it passes 20; the ContainsKey check stops them being made again every
            // frame.
            if (localLevelTime > h.creationTime - timeShiftBefore
                && localLevelTime < h.destructionTime
                && !linesForShow.ContainsKey(h))
            {
                // At time 7.1 the third argument is 2.9, so the fade runs; if the window is first
                // reached at or after creationTime it is zero or less and lines show at once
                // without fading.
                CreateLinesForChain(levelManager, h, h.creationTime - localLevelTime);
            }
            
            if (localLevelTime > h.destructionTime && linesForShow.ContainsKey(h)) {
                DestroyLinesForKey(h);
            }
        }
    }
    
    private void CreateLinesForChain(LevelManager manager, ChainCreationInfo h, float errorTime) {
        linesForShow[h] = new List<WorldTrackingLine>();
        // A chain of n worlds gets n - 1 lines; an id missing from allWorldsByIds makes the
        // dictionary lookup throw.
        for(int i = 0; i < h.worldsIds.Count - 1; i++) {
            WorldTrackingLine line = CreateLine(allWorldsByIds[h.worldsIds[i]],
                allWorldsByIds[h.worldsIds[i + 1]]);
            
            if (errorTime > 0) {
                // The fade always spans three level seconds, mapping elapsed time to 0..1 on
                // alphaCurve; the color switch fires at 2.75 s.
                ParallelProcesses.RunForGivenLevelTime(this, timeShiftBefore,
                    delegate(float t) {
                        // The line may be null if CreateLine failed, or destroyed before the
                        // callback fires.
                        if (line == null) {
                            return;
                        }
                        
                        line.SetAlphaMultiplier(alphaCurve.Evaluate(t / timeShiftBefore));
                    });
                
                ParallelProcesses.RunAfterLevelDelay(this, timeShiftBefore - colorChangeTime,
                    delegate() {
                        if (line == null) {
                            return;
                        }
                        
                        line.SetColorWithoutAlpha(readyToDrawColor);
                    });
            }
            
            linesForShow[h].Add(line);
        }
    }
    
    private void DestroyLinesForKey(ChainCreationInfo h) {
        // The entry is removed first so later ContainsKey checks treat the chain as not shown.
        List<WorldTrackingLine> lines = linesForShow[h];
        linesForShow.Remove(h);
        
        foreach(WorldTrackingLine line in lines) {
            line.DestroySelf();
        }
    }
}
