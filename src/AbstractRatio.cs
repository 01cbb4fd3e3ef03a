/*
 * Blends between a 16:9 preset value and a 4:3 preset value according to the main camera's aspect;
 * each subclass applies its result once, in Start.
 */
using UnityEngine;

public abstract class AbstractRatio : MonoBehaviour {

	protected const float aspect16_9 = 0.5625f;
	protected const float aspect4_3 = 0.75f;
	protected const float aspectdiff = aspect4_3 - aspect16_9; // for calculation purpose

	void Start () {
		ApplyNewValues();
	}

	protected abstract void ApplyNewValues();

	private float CalculateActualRatio() {
		// An aspect of 0.5625 gives 0 and 0.75 gives 1, so 0.65625 gives 0.5; aspects outside that
		// range extrapolate because the lerp is unclamped.
		return (( Camera.main.aspect - aspect16_9 ) / aspectdiff);
	}

	protected float GetNewValue(float from, float to) {
		return Mathf.LerpUnclamped(from, to, CalculateActualRatio());
	}
}
