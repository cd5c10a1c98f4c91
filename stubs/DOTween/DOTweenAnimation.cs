// Stand-in for DOTween Pro's DOTweenAnimation (not the vendor's code).
using UnityEngine;

namespace DG.Tweening
{
	public class DOTweenAnimation : MonoBehaviour
	{
		public bool isPlaying, isBackwards;

		public void DOPlay() { isPlaying = true; isBackwards = false; }
		public void DOPlayBackwards() { isPlaying = true; isBackwards = true; }
		public void DORestart() { DOPlay(); }
	}
}
