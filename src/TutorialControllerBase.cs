using UnityEngine;

// Base of the tutorial controllers.
public class TutorialControllerBase : MonoBehaviour
{
}
