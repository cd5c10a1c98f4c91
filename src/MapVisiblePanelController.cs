using System.Collections.Generic;
using UnityEngine;

public class MapVisiblePanelController : MonoBehaviour
{

    [SerializeField]
    private List<UIWidget> widgetsToHideOnMotion = null;

    [SerializeField]
    private UIScrollView scroll;

    [SerializeField]
    private MoveScrollToLevel scrollMover = null;

    // Use this for initialization
    void Start()
    {
        // Dragging by hand and moving to a level by code both dim the widgets. Either stop event
        // brings them back.
        scroll.onDragStarted += onDragStarted;
        scroll.onStoppedMoving += onStoppedMoving;
        scrollMover.OnMoveToLevel += onDragStarted;
        scrollMover.OnSpringFinished += onStoppedMoving;
    }

    private void onDragStarted()
    {
        foreach (var widget in widgetsToHideOnMotion)
        {
            // Fades to 0.3 alpha over 0.1 s while moving. The widgets return to full alpha over
            // 0.25 s once movement stops.
            TweenAlpha.Begin(widget.gameObject, 0.1f, 0.3f);
        }
    }

    private void onStoppedMoving()
    {
        foreach (var widget in widgetsToHideOnMotion)
        {
            TweenAlpha.Begin(widget.gameObject, 0.25f, 1f);
        }
    }


    // Update is called once per frame
    void Update()
    {

    }

    public void openAchievmentsScreen()
    {
        DialogsManager.CreateAchievementList(null);
    }

    public void openStreamingGUI() {}
}
