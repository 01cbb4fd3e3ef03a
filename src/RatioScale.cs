using UnityEngine;


[ExecuteInEditMode]
public class RatioScale : AbstractRatio
{
	
	public float scale16_9 = 1f;
	public float scale4_3 = 1f;

	protected override void ApplyNewValues ()
	{
		float newScale = GetNewValue(scale16_9, scale4_3);
		// One blended value is used for all three axes, so the scale stays uniform.
		transform.localScale = new Vector3( newScale, newScale, newScale);
	}
}
