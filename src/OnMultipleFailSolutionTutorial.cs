/*
 * Runs a hint that walks a hand pointer to the solution button. ShowTutorial first closes a moved
 * pause menu and turns off the active box colliders. It then unlocks the button and makes it glow,
 * and shows the hand at an offset from the button. The timed steps are chained through
 * ParallelProcesses callbacks. After 0.6 s the hand moves for MoveToButtonTiming and then presses.
 * TouchRelease then keeps alternating release and press.
 */
using UnityEngine;

public class OnMultipleFailSolutionTutorial : MonoBehaviour {

	/// <summary>
	/// This value is both the length of the hand's move and the wait between each press or release
	/// step.
	/// </summary>
	private float MoveToButtonTiming = 2.5f;
	private float TouchReleaseTiming = 1f;

	[SerializeField] private TutorialHandController hand;
	[SerializeField] private GameObject solutionButton;
    [SerializeField] private ShowSolutionViewController solutionViewController;
    /// <summary>
    /// The x and y are added to the button position to place the hand when it first appears.
    /// </summary>
    [SerializeField] private Vector2 startingOffset;

    // Use this for initialization
    void Start () {
		
	}

 
    public void HideTutorial() {
        hand.hide();
    }

    /// <summary>
    /// Collects every active BoxCollider and BoxCollider2D that FindObjectsOfType returns and
    /// disables each one.
    /// </summary>
    public void DisableAllBoxColliders() {
        BoxCollider[] boxColliders = GameObject.FindObjectsOfType<BoxCollider>();

        for (int i = 0; i < boxColliders.Length; i++) {
            boxColliders[i].enabled = false;
        }

        BoxCollider2D[] boxCollider2Ds = GameObject.FindObjectsOfType<BoxCollider2D>();

        for (int i = 0; i < boxCollider2Ds.Length; i++) {
            boxCollider2Ds[i].enabled = false;
        }
    
    }

    public void FixPauseUIIfNeeded() {

        PauseSwitcherController pauseSwitcher = FindObjectOfType<PauseSwitcherController>();

        // This only toggles play when the pause panel is found and its menu panel is marked as
        // moved.
        if (pauseSwitcher && pauseSwitcher.MenuPanelMoved) {
            pauseSwitcher.playToggle();
        }
    }

    public void ShowTutorial() {
        FixPauseUIIfNeeded();
        DisableAllBoxColliders();
        solutionViewController.SetButtonUnlockedForTutorial();
        solutionViewController.EnableGlow();

        Vector3 buttonPos = solutionButton.transform.position;
        buttonPos.y -= 0.01f;

        Vector3 startPos = buttonPos;
        startPos.x += startingOffset.x;
        startPos.y += startingOffset.y;

        hand.showAt(startPos, 1f);

        ParallelProcesses.RunAfterRealDelay(this, 0.6f, () => {
            Vector3 endPos = solutionButton.transform.position;
            // The move targets a point 1.6 units below the button, not the button itself.
            endPos.y -= 1.6f;
            hand.MoveToNguiPosition(endPos, MoveToButtonTiming);

            ParallelProcesses.RunAfterRealDelay(this, MoveToButtonTiming, () => {
                hand.touch();
                TouchRelease(false);
            });
        });
    }

    /// <summary>
    /// Each call schedules the next with the flag inverted. Started with false, it releases after
    /// 2.5 s, presses 2.5 s later, and keeps going with nothing here that stops it.
    /// </summary>
    private void TouchRelease(bool touch) {
        ParallelProcesses.RunAfterRealDelay(this, MoveToButtonTiming, () => {
            if (touch) {
                hand.touch();
            } else {
                hand.release();
            }
            TouchRelease(!touch);
        });
    }

    // Update is called once per frame
    void Update () {
		
	}
}
