/*
 * Holds a LineCreationInfoHolder reference set in the Unity inspector.
 */
using UnityEngine;

public class LineCreatingEnemy : MonoBehaviour {
    [SerializeField]
    private LineCreationInfoHolder creationInfo;
    
    private void Start() {
        
    }
    
    private void Update() {
        
    }
}
