/*
 * Drives one enemy on a rewindable timeline. Position and rotation are worked out in
 * positionCalculated and rotationCalculated while time runs, and they reach the transform only
 * when a time change stops. A time manager is expected to call StartTimeChanging, then AddTime or
 * SubtractTime any number of times, then StopTimeChanging. Each step hands a signed dt to the
 * current behavior object, which moves the enemy toward its target. The nested behaviors decide
 * what a hit does: a simple enemy dies, while a carrier splits into two children that fly out
 * along a Bezier curve and then turn simple. Health losses record undo actions, so a rewind
 * revives and recounts destroyed enemies.
 */
using HG;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

public class EnemyController : MonoBehaviour, ITimeSpecific
{
    public enum TypeOfEnemy { Simple = 1, Carrier = 2 }

    /// <summary>
    /// Read by SetSpriteByType and SetBehaviorByType; a value outside the enum leaves both sprite
    /// and behavior unchanged.
    /// </summary>
    public TypeOfEnemy myType = TypeOfEnemy.Simple;
    [SerializeField] private Sprite oneHealthSprite;
    [SerializeField] private Sprite twoHealthSprite;
    public GameObject selfPrefab;
    
    /// <summary>
    /// Working copies of the transform that are stepped while time runs and copied back in
    /// StopTimeChanging.
    /// </summary>
    private UnityEngine.Vector3 positionCalculated;
    private Quaternion rotationCalculated;

    /// <summary>
    /// Can be swapped at run time, as when a fly-out child becomes simple; while it is null,
    /// AddTime and SubtractTime do nothing.
    /// </summary>
    private EnemyTypeBehavior myBehavior = null;

    private UnityEngine.SpriteRenderer mySprite;
    
    /// <summary>
    /// World units per second along the line to the target; also exposed through Speed for the
    /// swarm's arrival estimate.
    /// </summary>
    private const float speed = 0.5f;
    
    /// <summary>
    /// Cleared when the enemy is destroyed or reaches a plain target; while false, time steps do
    /// not move it.
    /// </summary>
    private bool isActiveMoving = true;
    #region TimeControl

    /// <summary>
    /// Starts as a no-op handler so it can be raised without a null check; Health raises it with
    /// the undo for each loss.
    /// </summary>
    public event TimeReversableHandler OnReversableAction = a => {};

    #endregion

    #region Getters / Setters

    private EnemyTypeBehavior MyBehavior
    {
        get { return myBehavior; }
        set { myBehavior = value; }
    }

    private EnemyTarget target = null;

    

    /// <summary>
    /// Finds the first SpriteRenderer in the children on first use and caches it.
    /// </summary>
    public SpriteRenderer MySprite
    {
        get
        {
            if (mySprite == null)
            {
                mySprite = this.GetComponentInChildren<SpriteRenderer>();
            }
            return mySprite;
        }
        set { mySprite = value; }
    }

    [SerializeField] private GameObject explosionPrefab;
    [SerializeField] private Material twoHealthExplosionMaterial;

    /// <summary>
    /// Set while time runs backward, so trigger contacts during a rewind deal no damage.
    /// </summary>
    private bool ignoreCollisions = false;
    /// <summary>
    /// Set by PositiveEndMission before health drops, so a carrier that reaches its goal does not
    /// split.
    /// </summary>
    private bool missionAccomplished = false;

    private bool isChild = false;
    public bool IsChild
    {
        get
        {
            return isChild;
        }
        set
        {
            isChild = value;
        }
    }

    public bool MissionAccomplished
    {
        get { return missionAccomplished; }
    }

    /// <summary>
    /// Starts at 0, so the assignment of 1 in Start counts as a recreation.
    /// </summary>
    private int health;

    private int Health
    {
        get { return health; }
        set
        {
            // Order matters: the undo is recorded first, then crossing zero runs DestroySelf or
            // RecreateSelf while the old value is still stored, and only then do the value and
            // sprite change. Example: 1 to 0 records an undo that adds 1 and destroys the enemy;
            // replaying that undo takes 0 to 1 and recreates it.
            if (health > value)
            {
                var toAddConst = health - value;
                OnReversableAction(new ReversingTimeAction(() => { Health += toAddConst; }));
            }

            if (health <= 0 && value > 0)
            {
                RecreateSelf();
            }
            else if(health > 0 && value <= 0) 
            {
                DestroySelf();
            }
            
            health = value;
            SetSpriteByType();
        }
    }
    public delegate void Damaged(EnemyController enemy);
    
    /// <summary>
    /// The behavior decides how the damage applies; OnDamaged is raised afterward even when the
    /// behavior ignored the hit.
    /// </summary>
    public void causeDamage(int damage, MonoBehaviour cause)
    {
        myBehavior.ReceiveDamage(damage, cause);
        OnDamaged(this);
    }
    
    public event Damaged OnDamaged = enemy => { };

    public bool IsActiveMoving
    {
        get { return isActiveMoving; }
        set
        {
            isActiveMoving = value;
        }
    }

    #endregion
    
    #region Setup Type

    /// <summary>
    /// Both types use a white color and unit scale; only the sprite differs.
    /// </summary>
    public void SetSpriteByType()
    {
        if (myType == TypeOfEnemy.Simple)
        {
            MySprite.color = Color.white;
            MySprite.sprite = oneHealthSprite;
            MySprite.transform.localScale = Vector3.one;
        }

        if (myType == TypeOfEnemy.Carrier)
        {
            MySprite.color = Color.white;
            MySprite.sprite = twoHealthSprite;
            MySprite.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Start calls this only when no behavior was assigned beforehand, so a fly-out child keeps its
    /// curve.
    /// </summary>
    public void SetBehaviorByType()
    {
        switch (myType)
        {
            case TypeOfEnemy.Simple:
                this.MyBehavior = new SimpleBehavior(this);
                break;
            case TypeOfEnemy.Carrier:
                this.MyBehavior = new CarrierBehavior(this);
                break;
        }
    }

    #endregion

    #region TypesBehaviors

    /// <summary>
    /// Strategy for one kind of enemy: movement for each signed time step, what dying and reviving
    /// do to the level's enemy count, how damage applies, and how much damage it deals on arrival.
    /// </summary>
    interface EnemyTypeBehavior
    {
        void UpdateWithTime(float dt);
        void IncreaseCounters();
        void DestroySelf();
        void ReceiveDamage(int size, MonoBehaviour cause);
        int Damage { get; }

    }

    class SimpleBehavior : EnemyTypeBehavior
    {
        private EnemyController myEnemy = null;

        public SimpleBehavior(EnemyController enemy)
        {
            myEnemy = enemy;
        }
        
        public void UpdateWithTime(float dt)
        {
            myEnemy.updatePositionTowards(dt);
            myEnemy.setupRotation();
        }

        /// <summary>
        /// Explodes and removes the one count this type added in IncreaseCounters.
        /// </summary>
        public void DestroySelf()
        {
            myEnemy.createExplosion();

            HG.Game.Instance.LevelManager.decreaseEnemyCount();
        }

        public void IncreaseCounters()
        {
            HG.Game.Instance.LevelManager.increaseEnemyCount();
        }

        /// <summary>
        /// Every enemy starts at 1 health in Start, so any hit of 1 or more destroys it.
        /// </summary>
        public void ReceiveDamage(int size, MonoBehaviour cause)
        {
            myEnemy.Health -= size;
        }

        public int Damage
        {
            get
            {
                return 1;
            }
        }
    }

    /// <summary>
    /// Counts as two enemies and, when killed by damage, is replaced by two fly-out children.
    /// </summary>
    class CarrierBehavior : EnemyTypeBehavior
    {
        private EnemyController myEnemy = null;
        /// <summary>
        /// Passed to the children so that the obstacle which destroyed the carrier does not hit
        /// them again.
        /// </summary>
        MonoBehaviour lastDamageCause;
        
        public CarrierBehavior(EnemyController enemy)
        {
            myEnemy = enemy;
        }

        public void UpdateWithTime(float dt)
        {
            myEnemy.updatePositionTowards(dt);
            myEnemy.setupRotation();
        }

        /// <summary>
        /// Returns a point r units from the enemy, in the direction of the target rotated about z
        /// by mainAngle plus a random offset in [-maxAngle, maxAngle]. Example: mainAngle 10 with
        /// maxAngle 40 rotates by between -30° and 50°.
        /// </summary>
        private UnityEngine.Vector3 GetRandomPos(float r, float mainAngle, float maxAngle = 40f)
        {
            var mainVector = myEnemy.Target.position() - myEnemy.transform.position;
            var deviationQuaternion = Quaternion.AngleAxis(mainAngle + maxAngle * (Random.value*2 - 1), Vector3.forward);
            var deviationVector = deviationQuaternion * (r * mainVector.normalized);
            return myEnemy.transform.position + deviationVector;
        }

        private void CreateChild(float angle)
        {
            var child = myEnemy.CreateEnemyController();
            child.transform.parent = myEnemy.transform.parent;
            
            child.transform.position = myEnemy.transform.position;
            
            // targetRandomShift lies in [0.3, 0.6] and scales the whole curve. The connection
            // point sits 0.9 of it away at exactly the given angle, and the exit point moves that
            // fraction times 0.1 of the remaining way to the target. Example: shift 0.5 puts the
            // connection 0.45 units out and the exit 5% further toward the target.
            var targetRandomShift = 0.3f + Random.value*0.3f;
            var connectionPoint = GetRandomPos(0.9f * targetRandomShift, angle, 0);
            var exitPoint = connectionPoint + 0.1f*targetRandomShift*(myEnemy.Target.position() - connectionPoint);
            
            // Control points run from the carrier's spot through two randomized points at 0.35 and
            // 0.6 of the shift to the connection and exit points.
            var curve = new BezierCurve(new Vector3[]
            {
                child.transform.position,
                GetRandomPos(0.35f * targetRandomShift, angle),
                GetRandomPos(0.6f * targetRandomShift, angle),
                connectionPoint,
                exitPoint
            });
            
            // Assigned before the child's Start runs, so Start keeps this behavior instead of
            // choosing one by type.
            child.MyBehavior = new FlyOutBehavior(child, curve, lastDamageCause);
            child.myType = TypeOfEnemy.Simple;
            child.Target = myEnemy.Target;
            
            // Rewinding past the split gets rid of both children entirely, count too. Their behaviour is
            // cleared first so that no more time updates move them.
            Game.Instance.TimeManager.RememberAction(new ReversingTimeAction(() =>
            {
                child.MyBehavior = null;
                Game.Instance.LevelManager.RemoveTimeDependant(child);
                Game.Instance.LevelManager.decreaseEnemyCount();
                Destroy(child.gameObject);
            }));
        }

        /// <summary>
        /// Reaching a heart or world removes both counts added by IncreaseCounters. Otherwise both
        /// counts stay for the children, which each count down once when they die.
        /// </summary>
        public void DestroySelf()
        {
            if (myEnemy.MissionAccomplished)
            {
                HG.Game.Instance.LevelManager.decreaseEnemyCount();
                HG.Game.Instance.LevelManager.decreaseEnemyCount();
                return;
            }

            CreateChild(10f);
            CreateChild(-10f);
            
            HG.Game.Instance.LevelManager.UpdateTimeManager();
        }

        public void IncreaseCounters()
        {
            HG.Game.Instance.LevelManager.increaseEnemyCount();
            HG.Game.Instance.LevelManager.increaseEnemyCount();            
        }

        public void ReceiveDamage(int size, MonoBehaviour cause)
        {
            lastDamageCause = cause;
            myEnemy.Health -= size;
        }

        public int Damage
        {
            get
            {
                return 2;
            }
        }
    }
    
    /// <summary>
    /// Carries a freshly split child along its curve for totalTime seconds, then swaps in
    /// SimpleBehavior.
    /// </summary>
    class FlyOutBehavior : EnemyTypeBehavior
    {
        private EnemyController myEnemy = null;
        private float myCounter = 0f;
        private const float totalTime = 0.5f;
        private BezierCurve curve;
        private Vector3 lastPos;
        /// <summary>
        /// Hits from this object only spawn an explosion. The carrier passes the cause of its last
        /// damage here; a rebuild by rewind passes null.
        /// </summary>
        private MonoBehaviour toIgnoreObstacle;
        
        public FlyOutBehavior(EnemyController enemy, BezierCurve curve, MonoBehaviour ignoredObstacle)
        {
            myEnemy = enemy;
            this.curve = curve;
            toIgnoreObstacle = ignoredObstacle;
            if (ignoredObstacle == null)
            {
                Debug.Log("what the hell!");
            }
            lastPos = enemy.transform.position;
        }

        public void UpdateWithTime(float dt)
        {
            myCounter += dt;
            
            // Past totalTime the switch to simple movement is recorded, so a rewind rebuilds a
            // fly-out on the inverse curve. This step still finishes positioning on the current
            // curve.
            if (myCounter > totalTime)
            {   
                HG.Game.Instance.TimeManager.RememberAction(new ReversingTimeAction(() =>
                {
                    myEnemy.MyBehavior = new FlyOutBehavior(myEnemy, curve.inverse(), null);
                } ));
                
                myEnemy.MyBehavior = new SimpleBehavior(myEnemy);
            }
            // Abs keeps the curve parameter positive when a rewind drives the counter below zero;
            // on the step that switches, it can slightly exceed 1. Example: counter 0.25 gives
            // 0.5.
            var newPos = curve.point(Mathf.Abs(myCounter) / totalTime);
            myEnemy.PositionCalculated = newPos;
            // Faces along the path travelled this step rather than toward the target.
            myEnemy.setupRotation(lastPos, newPos);

            lastPos = newPos;
        }

        public void DestroySelf()
        {
            // Children are not counted up when they are created, and RecreateSelf skips IsChild.
            // The carrier counts twice on their behalf, and each child counts down once here; a
            // rewind past this counts it back.
            myEnemy.createExplosion(isTwoHealth: true);
            HG.Game.Instance.LevelManager.decreaseEnemyCount();
            HG.Game.Instance.TimeManager.RememberAction(new ReversingTimeAction(HG.Game.Instance.LevelManager.increaseEnemyCount));
        }

        public void IncreaseCounters()
        {
            
        }

        public void ReceiveDamage(int size, MonoBehaviour cause)
        {
            // Contact with the ignored obstacle shows an explosion but costs no health.
            if (cause == toIgnoreObstacle)
            {
                myEnemy.createExplosion(isTwoHealth: true);
                return;
            }
            myEnemy.Health -= size;
        }

        public int Damage
        {
            get
            {
                return 1;
            }
        }
    }

    #endregion
    
    public void Awake ()
    {
        // Seeds the working position so that steps taken before the first StartTimeChanging begin
        // from where the enemy was placed.
        PositionCalculated = transform.position;
    }

    void Start()
    {
        // Registers for time steps. Health 1 below comes from 0, so it runs RecreateSelf, which
        // adds this enemy's counts and activates it.
        HG.Game.Instance.LevelManager.AddTimeDependant(this);
        
        if (target != null) { setupRotation(); }
        SetSpriteByType();
        if (MyBehavior == null) { SetBehaviorByType(); }
        Health = 1;
        
    }
	
	// Update is called once per frame
	public void Update () {}

    void FixedUpdate () {
    }

    public EnemyTarget Target
    {
        get
        {
            // Asks the parent's EnemySwarmController on first use, so the enemy must sit under a
            // swarm object; a null answer is logged and returned as is.
            if (target == null)
            {
                target = transform.parent.GetComponent<EnemySwarmController>().GetTargetForEnemy(this);
                if (target == null)
                {
                    Debug.LogError("No target for some enemy!");
                }
            }
            return target;
        }
        
        set
        {
            target = value;
            if (target != null)
            {
                // A new target immediately re-aims rotationCalculated at it.
                setupRotation();
            }
        }
    }

    public void setupRotation(UnityEngine.Vector3 from, UnityEngine.Vector3 to)
    {
        // Only the z rotation is set, from the x/y direction from→to; the Vector2 conversion drops
        // z. Example: (0,0) to (0,1) gives 90°.
        UnityEngine.Vector2 normalDirection = (to - from);
        float angle = Mathf.Atan2(normalDirection.y, normalDirection.x) * Mathf.Rad2Deg;
        this.rotationCalculated.eulerAngles = new UnityEngine.Vector3(0,0, angle);

    }
    private void setupRotation()
    {
        setupRotation(PositionCalculated, Target.position());
    }

    private void MoveForward(UnityEngine.Vector3 direction, float dt)
    {
        // direction points from the target to the enemy, so subtracting moves toward the target; a
        // negative dt, as in rewind, moves away from it.
        var normalDirection = direction.normalized;
        var toMove = speed * normalDirection;
        PositionCalculated = PositionCalculated - dt * toMove;
    }

    public void updatePositionTowards(float dt)
    {
        UnityEngine.Vector3 currentDir = PositionCalculated - Target.position();
        
        // for half distance action:
        if (currentDir.magnitude < Target.distanceToTarget / 2f && !Target.halfwayActionCalled)
        {
            // The flag lives on the target object, which split children share with their carrier,
            // so the halfway action fires once for all of them.
            Target.halfwayActionCalled = true;
            Target.afterHalfwayAction(this);
        }

        // Arrival means coming within 0.2 units during this step. The enemy moves exactly to 0.2
        // units, fires the target's action, then moves for the rest of dt. Example: distance 0.4
        // with dt 1 gives initTime = 0.2 / 0.5 = 0.4 s, then 0.6 s more.
        if (currentDir.magnitude - speed * dt < 0.2f)
        {
            var initTime = (currentDir.magnitude - 0.2f) / speed;
            MoveForward(currentDir, initTime);
            Target.action(this);
            MoveForward(PositionCalculated - Target.position(), dt - initTime);
        }
        else
        {
            MoveForward(currentDir, dt);
        }
    }
    public static float Speed
    {
        get { return speed; }
    }
    public UnityEngine.Vector3 PositionCalculated
    {
        get
        {
            return positionCalculated;
        }
        set
        {
            positionCalculated = value;
        }
    }

    #region Experiments ideas

    public void DeactivateSelf()
    {
        IsActiveMoving = false;
    }

    /// <summary>
    /// The behavior explodes, counts down or splits; then the object is hidden and its movement
    /// stopped. Called by the Health setter before the new value is stored.
    /// </summary>
    private void DestroySelf()
    {
        MyBehavior.DestroySelf();

        transform.gameObject.SetActive(false);
        DeactivateSelf();
    }

    public void ActivateSelf()
    {
        IsActiveMoving = true;
    }

    /// <summary>
    /// Undoes DestroySelf when a rewind restores health; enemies flagged as children skip
    /// re-counting.
    /// </summary>
    private void RecreateSelf()
    {
        if (!isChild)
        {
            MyBehavior.IncreaseCounters();
        }

        transform.gameObject.SetActive(true);
        ActivateSelf();
    }

    private void createExplosion(bool isTwoHealth = false)
    {
        // Placed at z = 0 with the enemy's rotation; fly-out children pass true to get the
        // two-health material.
        var boom = Instantiate(explosionPrefab, new UnityEngine.Vector3(transform.position.x, transform.position.y, 0), transform.rotation);
        if(isTwoHealth) {
            boom.GetComponent<SpriteRenderer>().material = twoHealthExplosionMaterial;
        }
    }

    private EnemyController CreateEnemyController()
    {
        // Spawns a fresh copy from selfPrefab; the caller positions and configures it.
        var controlled =  Instantiate(selfPrefab);
        return controlled.GetComponent<EnemyController>();
    }
    #endregion

    private void OnTriggerEnter2D(Collider2D coll)
    {
        // Contacts are ignored during rewind. An active line deals one damage unless the enemy is
        // within 0.75 units of its swarm's target world at one end of that line. A heart or world
        // takes the behavior's Damage and ends the mission. Example: a carrier (Damage 2) hitting
        // a world with baseValue 3 deactivates it with 6.
        if (ignoreCollisions) {
            return;
        }
        if(coll.gameObject.tag == "Line")
        {
            var line = coll.gameObject.GetComponent<LineController>();
            if (line.CurrentState == LineStateName.active)
            {
                if (isCloseTotheTargetedWorldInLine(line))
                {
                    return;
                }
                
                HG.Game.Instance.SoundPlayer.PlaySound("Sounds/sound/exploision", 0.25f);
                causeDamage(1, line);
            }
        } else if(coll.gameObject.tag == "Heart")
        {
            coll.gameObject.GetComponent<HeartController>().damage(MyBehavior.Damage);
            PositiveEndMission();
        }
        else if(coll.gameObject.tag == "World")
        {
            WorldDeactivator world = coll.gameObject.GetComponent<WorldDeactivator>();
            float toAdd = MyBehavior.Damage * world.Data.baseValue;
            world.DeactivateWorld(toAdd);
            PositiveEndMission();
        }

    }

    public bool isCloseTotheTargetedWorldInLine(LineController lineController)
    {
        // Uses the swarm's target rather than this enemy's own target, and returns false when that
        // object is at neither end of the line.
        var target = transform.parent.GetComponent<EnemySwarmController>().target.transform;
        WorldController checkedWorld = null;
        if (lineController.FirstWorld.transform == target)
        {
            checkedWorld = lineController.FirstWorld;
        }
        else if (lineController.SecondWorld.transform == target)
        {
            checkedWorld = lineController.SecondWorld;
        }

        if (checkedWorld != null)
        {
            if ((this.transform.position - checkedWorld.transform.position).magnitude < 0.75f)
            {
                return true;
            }
        }

        return false;
    }
    
    private void PositiveEndMission()
    {
        // Set before health drops so the carrier's DestroySelf sees it and does not split.
        missionAccomplished = true;
        Health = 0;
    }


    #region TimeControl

    public void StartTimeChanging(bool forward)
    {
        // Copies the displayed transform into the working fields so stepping starts from what is
        // on screen; a backward run also disables collisions.
        ignoreCollisions = !forward;
        positionCalculated = transform.position;
        rotationCalculated = transform.rotation;
    }

    public void AddTime(float dt)
    {
        if (IsActiveMoving && MyBehavior != null)
            MyBehavior.UpdateWithTime(dt);
    }

    public void SubtractTime(float dt)
    {
        if (IsActiveMoving && MyBehavior != null)
            MyBehavior.UpdateWithTime(-dt);
    }

    public void StopTimeChanging()
    {
        // Applies the stepped results; between StartTimeChanging and this call the transform
        // itself does not move.
        transform.position = PositionCalculated;
        transform.rotation = rotationCalculated;
    }

    #endregion
}
