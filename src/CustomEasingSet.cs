/*
 * Asset holding animation curves; GetAnimationCurve returns null for an index past the end.
 */
using UnityEngine;

[CreateAssetMenu()]
public class CustomEasingSet : ScriptableObject 
{
	public AnimationCurve[] easings;

	public AnimationCurve GetAnimationCurve( int index )
	{
		if( easings.Length <= index )
		{
			return null;
		}

		return easings[index];
	}	
}
