/*
 * Gathers the EnemyControllers under this object into a swarm and gives each a target. While the
 * swarm is off screen, it shows an arrow at the screen edge. Awake collects the enemies, picks the
 * one nearest the screen and builds the arrow. Update then moves the arrow to where the line from
 * the swarm's centroid toward its target meets the screen, fades it in as the nearest enemy's
 * estimated arrival time drops below five seconds, and labels it with that time. Once any enemy is
 * seen on screen, a latch ends all further arrow work.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class EnemySwarmController : MonoBehaviour
{
    #region Manage Variables
    
    /// <summary>
    /// Duration plus delay of the arrow's color tween; when the arrival time drops below this, the
    /// tween is enabled.
    /// </summary>
    private float tweenAlphaTime;
    private const float seeTime = 5f;
    private const float startAlpha = 0, targetAlpha = 1f;
    /// <summary>
    /// Start and target scale are equal, so the arrow always stays at scale 0.5.
    /// </summary>
    private const float startScale = 0.5f, targetScale = 0.5f;

    [SerializeField] public GameObject target = null;

    private List<EnemyController> myEnemies = new List<EnemyController>();

    public List<EnemyController> Enemies
    {
        get { return myEnemies; }
    }

    private GameObject arrow;
    private Text arrowLabel;
    private Transform arrowMain;
    private SpriteRenderer arrowMainSprite;

    /// <summary>
    /// Set in InitializeSwarm; it divides the centroid sum, and at zero Update skips all arrow
    /// work.
    /// </summary>
    private int myEnemyCount = 0;

    /// <summary>
    /// Latched true the first time tryInScreen finds an enemy in view, and never cleared here.
    /// </summary>
    private bool isInScreen = false;
    
    #endregion

    /// <summary>
    /// Stops at the first enemy inside the view and sets the latch.
    /// </summary>
    bool tryInScreen()
    {
        foreach (EnemyController enemyController in myEnemies)
        {
            var myPos = (Vector2)enemyController.transform.position;
            if (inScreen(myPos))
            {
                isInScreen = true;
                return true;
            }
        }
        return false;
    }
    
    #region InitializeFunctions

    void Awake()
    {
        InitializeSwarm();
        closestEnemy = GetClosestToScreen(myEnemies);
        InitializeArrow();
    }

    public void InitializeSwarm()
    {
        // Collects every EnemyController under this object. A Teleporter on the target processes
        // the swarm before each enemy receives its target.
        foreach(EnemyController enemyController in GetComponentsInChildren<EnemyController>())
        {
            myEnemyCount++;
            myEnemies.Add(enemyController);
        }
        Teleporter teleporter = target.GetComponent<Teleporter>();
        if(teleporter != null)
        {
            teleporter.ProcessSwarm(this);
        }

        foreach (EnemyController enemyController in Enemies)
        {
            enemyController.Target = GetTargetForEnemy(enemyController);
        }
    }
    [SerializeField] private GameObject arrowPrefab;
    void InitializeArrow()
    {
        // Without a prefab the arrow stays null, and every arrow method returns early.
        if(arrowPrefab == null)
        {
            return;
        }
        arrow = Instantiate(arrowPrefab);
        arrow.transform.parent = this.gameObject.transform;
        arrowMain = arrow.transform.Find("arrowMain");
        
        arrow.SetActive(true);

        var arrowTween = arrowMain.GetComponent<TweenColor>();
        tweenAlphaTime = arrowTween.duration + arrowTween.delay;
        arrowMainSprite = arrowMain.GetComponent<SpriteRenderer>();
        // The first Text under this object, which now includes the newly parented arrow.
        arrowLabel = GetComponentInChildren<Text>();
        HG.Game.Instance.LevelManager.ArrowWatcher.AddArrow(arrow.transform);
    }

    void Start()
    {
        // Places the arrow once and hides it; UpdateArrow decides when it shows.
        RecalculateArrowTransform();
        if (arrow)
        {
            arrow.gameObject.SetActive(false);
        }
    }

    #endregion

    #region Arrow

    Vector2 TargetPosition()
    {
        // Falls back to the origin when the swarm has no target.
        Vector2 result = new Vector2(0, 0);
        if (target != null)
        {
            result = target.transform.position;
        }
        return result;
    }
    
    void setArrowPosition(Vector2 newArrowPosition, Vector2 targetPosition)
    {
        if(arrow == null)
        {
            return;
        }
        
        // The angle runs from the arrow's spot to the target, and arrowMain sits 0.35 units along
        // that direction. A NaN x skips the move and logs a warning.
        var directArrow = targetPosition - newArrowPosition;
        
        arrowAngle = Mathf.Atan2(directArrow.y, directArrow.x) * Mathf.Rad2Deg;
        
        var arrowMainPosition = newArrowPosition + 0.35f * directArrow.normalized;
        
        if (float.IsNaN(newArrowPosition[0])) {
            Debug.LogWarning("Something wrong with ARROW");
        } else
        {
            arrow.transform.position = newArrowPosition;
            arrowMain.position = arrowMainPosition;
            arrowMain.eulerAngles = new Vector3(0, 0, arrowAngle);
        }
    }
        
    void RecalculateArrowTransform()
    {
        // The swarm's centroid is the start of the line toward the target.
        var arrowOldPos = GetCurrentPosition();
        var screenPos = Level.ArrowWatcher.GetScreenIntersectingPosition(arrowOldPos, this.TargetPosition(), 0.25f);
        setArrowPosition(screenPos, this.TargetPosition());
    }
    float arrowAngle;

    public EnemyController GetClosestToScreen(IEnumerable<EnemyController> enemies)
    {
        // Measures each enemy's distance to its screen-edge point along the line to the target
        // (margin 0) and keeps the smallest; an empty list gives null. Awake calls this only once.
        EnemyController result = null;
        float minDistance = float.MaxValue;
        foreach (EnemyController enemyController in enemies)
        {
            Vector2 myPos = (Vector2)enemyController.transform.position;
            var distance = (Level.ArrowWatcher.GetScreenIntersectingPosition(myPos, target.transform.position, 0.0f) - myPos).magnitude;
            if (distance < minDistance)
            {
                minDistance = distance;
                result = enemyController;
            }
        }

        return result;
    }
    



    #endregion

    #region Targeting
    EnemyController closestEnemy = null;
    internal EnemyTarget GetTargetForEnemy(EnemyController enemyController)
    {
        return GetTargetPositionForEnemyAndTarget(enemyController, target);
    }

    public static EnemyTarget GetTargetPositionForEnemyAndTarget(EnemyController enemyController, GameObject target)
    {
        // Without a Teleporter, the position is read from the target on each call. Arrival
        // deactivates the enemy and records an undo that reactivates it on rewind. With a
        // Teleporter, building the target is left to it.
        var teleporter = target.GetComponent<Teleporter>();
        if (teleporter == null)
        {
            var result = new EnemyTarget()
            {
                position = () => target.transform.position,
                action = null
            };
            
            result.action = (enemy) =>
            {
                enemy.DeactivateSelf();
                HG.Game.Instance.TimeManager.RememberAction(new ReversingTimeAction(() =>
                {
                    enemy.ActivateSelf();
                } ));
            };
            return result;
        }
        else
        {
            return teleporter.TargetPositionForEnemy(enemyController);    
        }
    }



    #endregion
    
    #region Getters/Setters

    public Vector2 GetCurrentPosition()
    {
        // Divides by myEnemyCount rather than the list length. Example: enemies at (0,0) and (2,4)
        // give (1,2).
        Vector2 pos = new Vector2(0, 0);
        foreach(EnemyController enemyController in myEnemies)
        {
            pos += (Vector2)enemyController.transform.position;
        }
        pos *= 1.0f / myEnemyCount;

        return pos;
    }

    private bool inScreen(Vector2 myPos)
    {
        // Treats the view as centred on the origin: a point is inside when |x| is under the
        // orthographic size times the aspect and |y| is under the size. Example: size 5 with
        // aspect 2 gives |x| < 10 and |y| < 5.
        float cameraSize = Camera.main.orthographicSize;
        
        float width = cameraSize * Camera.main.aspect;
        float height = cameraSize;
        if (Mathf.Abs(myPos.x) < width && Mathf.Abs(myPos.y) < height)
        {
            return true;
        }
        return false;
    }

    #endregion

    #region ArrowImplementation

    private Vector2 getFirstPosition()
    {
        // The enemy picked in Awake, or the origin if none was found.
        if (closestEnemy != null)
        {
            return (Vector2)closestEnemy.transform.position;
        }
        return new Vector2(0, 0);
    }
    
    private void UpdateArrow(float timeToScreen)
    {
        if(arrow == null)
        {
            return;
        }
        // если в экране, то и стрелочка не показывается
        if (tryInScreen())
        {
            arrow.gameObject.SetActive(false);
            

            return;
        }

        // Further than seeTime (5 s) from the screen, the arrow stays hidden.
        if(timeToScreen > seeTime)
        {
            arrow.gameObject.SetActive(false);
            return;
        }

        arrow.gameObject.SetActive(true);
        var newPos = (Vector2)HG.Game.Instance.LevelManager.ArrowWatcher.GetNewPositionForArrow(arrow.transform);
        this.setArrowPosition(newPos, target.transform.position);

        // The coefficient falls from 1 at five seconds to 0 at arrival, so alpha = 1 -
        // coefficient. Example: 2.5 s gives alpha 0.5 and the label "2.5s".
        float speedCoefficient = timeToScreen / seeTime;

        var scale = (startScale + (targetScale - startScale) * speedCoefficient);
        this.arrowMain.transform.localScale = new Vector3(scale, scale, scale);
        
        var newColor = arrowMainSprite.color;
        newColor.a = targetAlpha + (startAlpha - targetAlpha) * speedCoefficient;
        arrowMainSprite.color = newColor;
        
        arrowLabel.text = timeToScreen.ToString("0.0s");

        // Re-enabled on every frame the time stays below tweenAlphaTime.
        if (timeToScreen < tweenAlphaTime)
        {
            CallArrowTween();
        }
    }


    
    public float GetTimeToScreen(Vector2 firstEnemyPosition)
    {
        // Distance from the given position to its screen-edge point along the line to the target,
        // divided by enemy speed 0.5. Example: 2 units gives 4 seconds.
        var screenPos = Level.ArrowWatcher.GetScreenIntersectingPosition(firstEnemyPosition, this.target.transform.position, 0.0f);
        var directToScreen = -1.0f * new Vector2(firstEnemyPosition.x - screenPos.x, firstEnemyPosition.y - screenPos.y);
        var lengthToScreen = directToScreen.magnitude;
        
        var speed = EnemyController.Speed;

        var result = lengthToScreen / speed;
        return result;
    }

    #endregion
    
    // Update is called once per frame
	void Update ()
	{
	    // Stops all arrow work once the swarm has been seen or when it has no enemies.
	    if (isInScreen || myEnemyCount <= 0)
	    {
	        return;
	    }

        this.RecalculateArrowTransform();
        UpdateArrow(GetTimeToScreen(getFirstPosition()));
    }

    #region Tweens

    void CallArrowTween()
    {
        var script = arrowMain.GetComponent<TweenColor>();
        script.enabled = true;
    }

    #endregion
}
