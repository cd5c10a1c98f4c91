/*
 * Animates the bloom intensity of the attached BloomOptimized component by repeating an animation
 * curve over a fixed period of level time, scaled by a multiplier, and sets it once per frame.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace Rendering
{
	[RequireComponent(typeof(BloomOptimized))]
	class BloomModifier : MonoBehaviour
	{
		private BloomOptimized bloomer;
		
		[SerializeField]
		private AnimationCurve curve;
		
		[SerializeField]
		private float period = 1f;
		
		[SerializeField]
		private float multiplier = 1f;
		
		// Use this for initialization
		void Start () 
		{
			bloomer = GetComponent<BloomOptimized>();
		}
		
		// Update is called once per frame
		void Update () 
		{
			float time = GetTimeInPeriod();
			float multiplicator = multiplier * curve.Evaluate(time / period);
			bloomer.intensity = multiplicator;
		}
		
		private float GetTimeInPeriod()
		{
			// Gives the time since level load modulo period. For example, with period 2 and t 5.5,
			// it returns 5.5 - 2 * 2 = 1.5, so the curve is sampled at 0.75.
			return Time.timeSinceLevelLoad - period * Mathf.Floor(Time.timeSinceLevelLoad / period);
		}
	}
}
