// Stand-in for Unity Standard Assets' BloomOptimized: holds values only (not the vendor's code).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class BloomOptimized : MonoBehaviour
	{
		public float intensity = 0.75f;
	}
}
