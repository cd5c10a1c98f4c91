/*
 * Shows achievement banners that slide in from above the screen, one at a time. Init subscribes to
 * the game's achievement event, and each event either shows a banner at once or queues it while
 * another is on screen. Update drains the queue whenever no banner is showing and no fade is
 * running. Each banner slides down, holds, slides back and is destroyed, which clears isShowing
 * for the next one.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementsUIManager : SA.Pattern.Singleton<AchievementsUIManager>
{
    private const float TWEEN_TIME = 0.45f;
    private const float SHOW_TIME = 2f;

    /// <summary>
    /// Guards against overlapping banners; it is set when a banner appears and cleared only in
    /// OnAnimationFinished.
    /// </summary>
    private bool isShowing = false;

    /// <summary>
    /// First-in, first-out queue of banners that arrived while another was on screen.
    /// </summary>
    List<Achievements.Achievement> showQueue = new List<Achievements.Achievement>();

    private void Awake()
    {
        DontDestroyOnLoad(this);
    }

    // Update is called once per frame
    void Update()
    {
        // Waiting during a screen fade keeps banners from appearing while the fade is running.
        if (isShowing || AutoFade.Fading)
            return;
        if (showQueue.Count != 0)
        {
            ShowNewAchievement(showQueue[0]);
            showQueue.RemoveAt(0);
        }
    }

    /// <summary>
    /// Must be called before any banner can appear, since the constructor-free singleton does not
    /// subscribe on its own.
    /// </summary>
    public void Init()
    {
        HG.Game.Instance.Achievements.OnAchievmentLevelReached += OnAchievmentLevelReached;
    }

    void OnAchievmentLevelReached(Achievements.Achievement achievement)
    {
        // Without a UI root there is nowhere to parent the banner, so the achievement is dropped
        // rather than queued.
        if (DialogsManager.GetUIRoot() == null)
        {
            Debug.LogError("Coun't show achievement because UIRoot is disabled");
            return;
        }
        // The banner gets a clone with Level lowered by one, so the achievement object held by the
        // game keeps its own level.
        Achievements.Achievement toShow = achievement.Clone() as Achievements.Achievement;
        toShow.Level--;
        if (isShowing)
        {
            showQueue.Add(toShow);
            return;
        }
        ShowNewAchievement(toShow);
    }

	/// <summary>
	/// Timeline: slide in over TWEEN_TIME, hold for SHOW_TIME, then slide back over TWEEN_TIME, for
	/// 0.45 + 2 + 0.45 = 2.9 real seconds before the banner is destroyed.
	/// </summary>
	void ShowNewAchievement(Achievements.Achievement achievement)
    {
        isShowing = true;
        var go = (GameObject)Resources.Load("Prefabs/Achievements/AchievmentContainer_Child");
        var achivGO = NGUITools.AddChild(DialogsManager.GetUIRoot().gameObject, go);
        var achievHandler = achivGO.GetComponent<AchievementViewController>();
        achievHandler.Setup(achievement, false);
        var bounds = NGUIMath.CalculateAbsoluteWidgetBounds(achivGO.transform);
        // The banner starts just above the visible area and slides down by exactly its own height,
        // so it ends up flush with the top edge.
        achivGO.transform.position = GetAchivementStartingPositon(bounds);

        var currentPosition = achivGO.transform.position;
        var goalPosition = new Vector2(achivGO.transform.position.x, achivGO.transform.position.y - bounds.size.y);

        MoveTo(achivGO, goalPosition, TWEEN_TIME);
        achievHandler.PlayDustAnimation();

        // Real-time delays, matching the tweens' ignoreTimeScale, keep the banner timing
        // unaffected by slow motion or pause.
        ParallelProcesses.RunAfterRealDelay(this, TWEEN_TIME + SHOW_TIME, () =>
        {
            MoveTo(achivGO, currentPosition, TWEEN_TIME);
            ParallelProcesses.RunAfterRealDelay(this, TWEEN_TIME, () =>
            {
                OnAnimationFinished(achivGO);
            });
        });
    }

    void OnAnimationFinished(GameObject achievmentGO)
    {
        Destroy(achievmentGO);
        isShowing = false;
    }

    public UITweener MoveTo(GameObject gameObject, Vector3 to, float dt)
    {  
        if (gameObject == null)
            return null;

        // The last argument makes the tween target a world-space position, which matches the world
        // positions computed in ShowNewAchievement.
        TweenPosition tweener = TweenPosition.Begin(gameObject, dt, to, true);

        tweener.method = UITweener.Method.EaseInOut;

        tweener.ignoreTimeScale = true;
        return tweener;
    }

    Vector3 GetAchivementStartingPositon(Bounds achievBounds)
    {
        var camera = UICamera.mainCamera;
        float camHeight = camera.orthographicSize * 2.0f;
        // The top edge of an orthographic camera is half its height, so the banner's centre is put
        // half a banner above it. For example, with orthographicSize 1, banner height 0.4 and UI
        // root at y 0, the start is y = 1 + 0.2 = 1.2 and the goal is 0.8.
        return new Vector3(0, camHeight / 2f + achievBounds.size.y / 2f + DialogsManager.GetUIRoot().transform.position.y);
    }
}
