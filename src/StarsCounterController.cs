using UnityEngine;

// Shows the player's star count.
public class StarsCounterController : MonoBehaviour
{
}
