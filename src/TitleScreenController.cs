using UnityEngine;

// The title screen over the map.
public class TitleScreenController : MonoBehaviour
{
}
