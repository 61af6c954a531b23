using UnityEngine;

/// <summary>
/// Container for giving groups of objects controlling the  'AnimatedAlpha' the ability to fade in and out via a script.
/// Put this in the same game object as your groups of AnimatedAlphas
/// </summary>
[ExecuteInEditMode]
public class AnimatedAlphaGroup : MonoBehaviour
{
	[Range(0.0f, 1.0f)]
	public float alpha = 1f;
	
	private AnimatedAlpha[] mAnimatedAlphas;
    
	/// <summary>
	/// Children are gathered once on enable; AnimatedAlphas added later are not driven until the
	/// next enable.
	/// </summary>
	void OnEnable()
	{
		mAnimatedAlphas = GetComponentsInChildren<AnimatedAlpha>();
		// Applied immediately so children do not show one frame at their old alpha.
		LateUpdate();
	}
	
	private void LateUpdate()
	{
		for (int i = 0; i < mAnimatedAlphas.Length; ++i)
		{
			// Entries can be destroyed after being gathered, so nulls are skipped.
			if (mAnimatedAlphas[i] != null)
				mAnimatedAlphas[i].alpha = alpha;
		}
	}
	
}
