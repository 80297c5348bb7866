using UnityEngine;

/// <summary>
/// Lazily created singleton that caches one easing set.
/// </summary>
public class CustomEasingOperator 
{
	
	private enum AnimationCurveType
	{
		//point
		/// <summary>
		/// 点だけ
		/// </summary>
		Curve0,
		Curve1,
		
		//Up専用
		Curve2,
		
		//Ease専用
		Curve3,
		Curve4
	}
	
	/// <summary>
	/// Path is relative to a Resources folder, without the file extension.
	/// </summary>
	private string easingPath = "Test/Torlador/testCustomEasing/";

	private static CustomEasingOperator myInstance = null;
	public CustomEasingSet EasingSet { get; set; }

	public static CustomEasingOperator GetInstance()
	{
		if( myInstance == null )
		{
			myInstance = new CustomEasingOperator();
		}
		return myInstance;
	}
	

	//イージング名ファイルロード
	public void LoadEasing( string fileName = "CustomEasingSet" )
	{
		// Loads only once; later names are ignored while a set is cached.
		if( EasingSet != null )
		{
			return;
		}
		
		// Resources.Load returns null when nothing is found, so a later call will try again.
		EasingSet = Resources.Load<CustomEasingSet>(easingPath + fileName);
	}
	
	
	/// <summary>
	/// Gets the type of the animation curve.
	/// </summary>
	/// <returns>The custom easing.</returns>
	/// <param name="easingName">Easing name.</param>
	public AnimationCurve GetCustomEasing(string easingName)
	{
		switch( easingName )
		{
		// No names are mapped, so every lookup currently returns null.
		default:
			return null;
		}
	}
}
