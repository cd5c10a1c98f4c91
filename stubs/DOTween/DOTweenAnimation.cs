// Stand-in for DOTween Pro's DOTweenAnimation (not the vendor's code).
using UnityEngine;

namespace DG.Tweening
{
	public class DOTweenAnimation : MonoBehaviour
	{
		public bool isPlaying;

		public void DOPlay() { isPlaying = true; }
	}
}
