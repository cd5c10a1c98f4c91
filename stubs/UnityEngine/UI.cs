// Stand-in for Unity's UI Text component (not Unity's code).
namespace UnityEngine.UI;

public class Text : MonoBehaviour
{
	public string text = "";
}
