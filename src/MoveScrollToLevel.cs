using UnityEngine;
using System;

public class MoveScrollToLevel : MoveScrollToDestination {

    public event Action OnMoveToLevel = ()=>{};
    static Action amv;

    /// <summary>
    /// Keeps the galaxy's start point at the left screen edge. A level left of startX + camWidth/2
    /// is moved right to that x with y and z at 0. With orthographicSize 1 and aspect 1.5, the
    /// target x is startX + 1.5.
    /// </summary>
    public Vector3 levelOffsetPoint(GameObject level) {
        Camera cam = UICamera.mainCamera;
        float camHeight = cam.orthographicSize * 2;
        float camWidth = camHeight * cam.aspect;
        Transform galaxy = level.GetComponentInParent<GalaxyController>().transform;
        Transform startPoint = FindInChildren(galaxy, "GalaxyStartPoint");
        // With no start point the level's own position is used unchanged.
        if (startPoint == null) {
            Debug.Log("level " + level.name + " is on galaxy " + galaxy.name + " that has no GalaxyStartPoint");
            return level.transform.position;
        }

        // In free-to-play mode, galaxies with an ID above 1 skip the clamp.
        if (CALRIVAN.Game.IsF2P()  &&  galaxy.GetComponent<GalaxyController>().galaxyID > 1)
            return level.transform.position;

        float xPos = startPoint.position.x + camWidth/2;
        if (level.transform.position.x < xPos) {
            return new Vector3(xPos, 0, 0);
        }
        else {

            return level.transform.position;
        }
        
    }

    private static Transform FindInChildren(Transform galaxy, string startPointName) {
        // Inactive children are searched too, and the first name that matches wins.
        Transform[] transforms = galaxy.GetComponentsInChildren<Transform>(true);
        foreach (Transform transform in transforms) {
            if (transform.name == startPointName) {
                return transform;
            }
        }
        return null;
    }

    public void MoveToLevel(GameObject level) {
        MoveToDestination(levelOffsetPoint(level));
        // The event fires after the move has started, so listeners see motion already under way.
        if (OnMoveToLevel != null) { OnMoveToLevel(); }
    }
}
