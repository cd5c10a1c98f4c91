/*
 * Merges touches placed in the public list with real input: the list's touches that started this
 * frame come first, then those an InputHelper reports.
 */
using System.Collections.Generic;
using InputHelp;
using UnityEngine;

public class InputHelperSubstitute : InputHelperBase {
    private InputHelper mainInput = new InputHelper();
    
    public List<ITouch> touches = new List<ITouch>();
    
    public override List<ITouch> JustActivatedITouches() {
        List<ITouch> newTouches = new List<ITouch>();
        foreach(ITouch t in touches) {
            if (t.StartedThisFrame) {
                newTouches.Add(t);
            }
        }
        
        newTouches.AddRange(mainInput.JustActivatedITouches());
        return newTouches;
    }
}
