using UnityEngine;
using CALRIVAN;


public class MapLockController : MonoBehaviour
{
    [SerializeField]
    public int lockAmount = 0;

    [SerializeField]
    private int unlockPrice;

    [SerializeField]
    private int unlockPriceNow = -1;

    [SerializeField]
    private UILabel valueLable = null;

    [SerializeField]
    private UILabel levelNameLabel = null;

    [SerializeField]
    private UI2DSprite bgSprite = null;

    [SerializeField]
    private Material lockedEffectMaterial = null;

    [SerializeField]
    private GalaxyController previousGalaxy = null;

    [SerializeField]
    private MapLockConditionController starsController = null;
    [SerializeField]
    private MapLockConditionController levelController = null;

    [SerializeField]
    private UI2DSprite lockImage = null;

    [SerializeField]
    Sprite unlockedImage = null;

    [SerializeField]
    private UI2DSprite galaxyPreviewBG = null;

    [SerializeField]
    private GameObject UnlockContaier = null;

    public int UnlockPrice
    {
        get { return unlockPrice; }
    }

    /// <summary>
    /// -1 means no separate current price is set, so it is twice UnlockPrice; for example,
    /// unlockPrice 50 gives 100.
    /// </summary>
    public int UnlockPriceNow { 
        get { 
            if (unlockPriceNow == -1) {
                return UnlockPrice * 2;
            }
            return unlockPriceNow;
        }
    }

    /// <summary>
    /// In free-to-play mode only the player's purchase record counts. Otherwise the star count and
    /// the previous galaxy's last level decide.
    /// </summary>
    bool isGalaxyUnlocked()
    {
        if (Game.IsF2P())
        {
            GalaxyController gc = GetComponentInParent<GalaxyController>();

            return Game.Instance.Player.IsGalaxyUnlocked (gc.galaxyID);
        }
        else
        {
            return requirementsMet();
        }
    }
    /// <summary>
    /// Refreshes the lock visuals and the parent GalaxyController.IsLocked. The unlock state is
    /// worked out again for the return value.
    /// </summary>
    public bool checkLock()
    {
        UnlockContaier.GetComponentInChildren<GalaxyUnlockContainerController>().UpdateState();

        GalaxyController gc = GetComponentInParent<GalaxyController>();

        if (isGalaxyUnlocked())
        {
            starsController.hide();
            levelController.hide();
            UnlockContaier.SetActive(false);
            lockImage.alpha = 0.0f;
            gc.IsLocked = false;
            bgSprite.material = null;
            bgSprite.MarkAsChanged();
            galaxyPreviewBG.material = null;
            galaxyPreviewBG.MarkAsChanged();
            if (gc.FirstLevel != null)
            {
                gc.FirstLevel.checkActiveIncomplete();
            }
            else
            {
                Debug.LogError("Error:first level not set");
            }
        }
        else
        { 
            // While locked, both backgrounds use the locked effect. Each condition's check mark
            // turns on by itself as soon as that condition is met.
            bgSprite.material = lockedEffectMaterial;
            galaxyPreviewBG.material = lockedEffectMaterial;
            if (enoughStars())
            {
                starsController.setCheck(true);
            }
            if (lastLevelWasCompleted())
            {
                levelController.setCheck(true);
            }
            gc.IsLocked = true;
        }
        // Shows the current stars over the required stars, for example "12/30".
        valueLable.text = Game.Instance.Player.getStarsCount() + "/" + this.lockAmount.ToString();

        if (previousGalaxy != null)
        {
            levelNameLabel.text = previousGalaxy.LastLevel.getStarName();
        }

        return isGalaxyUnlocked ();
    }

    void Awake()
    {
        checkLock();
    }

    /// <summary>
    /// Without a previousGalaxy the requirements are never met, so outside free-to-play mode such a
    /// galaxy stays locked.
    /// </summary>
    public bool requirementsMet() {
        if (previousGalaxy == null) {
            return false;
        }
        return enoughStars() && lastLevelWasCompleted();
    }

    bool enoughStars()
    {
        // Having exactly lockAmount stars is enough, and a lockAmount of 0 always passes.
        return (Game.Instance.Player.getStarsCount() >= lockAmount); 
    }

    bool lastLevelWasCompleted()
    {
        if (previousGalaxy == null) {
            return false;
        }
        return this.previousGalaxy.LastLevel.isCompleted;
    }


	// Update is called once per frame
	void Update ()
    {

    }
}
