using UnityEngine;

public class MapUnlockTutorialController : MonoBehaviour {

    [SerializeField]
    private MapNodeController mapNode ;

    [SerializeField]
    MapLockController lockController = null;

    [SerializeField]
    UILabel amountLabel = null;

    void OnEnable () {
        mapNode.OnBecameActive += onNodeBecameActive;
    }

    void OnDisable()
    {
        mapNode.OnBecameActive -= onNodeBecameActive ;
    }

    void Awake()
    {
    }

    void Start()
    {
        if (amountLabel != null)
        {
            // Shows the star amount taken from the linked lock controller.
            amountLabel.text = this.lockController.lockAmount.ToString();
        }
    }

    // Update is called once per frame
    void Update () {
	
	}

    /// <summary>
    /// Only an animated activation reveals this widget. Alpha is set to 1 before the tween plays,
    /// and an instant activation changes nothing.
    /// </summary>
    void onNodeBecameActive(bool instant)
    {
        if (!instant)
        {
            GetComponent<UIWidget>().alpha = 1;
            GetComponent<UITweener>().PlayForward();
        }
    }
}
