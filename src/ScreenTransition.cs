/*
 * Holds the GraphicObjectController for one screen and drives a mask cutout by writing a 0 to 1
 * range into the "_Range" float of transitionImage's material. Setting Renge, including through
 * inspector edits via OnValidate, pushes the value straight to the material. When no controller is
 * assigned, GetScreenGraphicObject finds one on this object or its children, inactive ones
 * included.
 */
using CaltaDex;
using CaltaDex.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// トランジションクラス
/// </summary>
public class ScreenTransition : MonoBehaviour
{
	#region 変数
	[SerializeField]
	Image transitionImage;
	[SerializeField]
	Material transitionMaterial;
	[SerializeField]
	Texture transitionTexture;
	float transitionTime;

	[SerializeField]
	GraphicObjectController graphicController;

	GameObject transitionObject;

	public GraphicObjectController GraphicController
	{
		get
		{
			return graphicController;
		}
	}

	[SerializeField]
	[Range(0f, 1f)]
	float renge;
	public float Renge {
		get { return renge; }
		// The setter stores the value and then writes it to the material, so the two stay in step.
		set { renge = value; MaskCutout(renge); }
	}

	#endregion
	#region トランジションタイプ

	public enum TransType
	{
		/// <summary>
		/// 通常のトランジション
		/// </summary>
		Transition = 0,

		/// <summary>
		/// 左右逆のトランジション
		/// </summary>
		Rtransition = 1

	}

	#endregion

	void Start()
	{
		// Replaces any inspector-assigned controller with the first one found here or below,
		// including inactive objects.
		graphicController = gameObject.GetComponentInChildren<GraphicObjectController>(true);
    }


	/// <summary>
	/// 画像パス
	/// </summary>
	[SerializeField]
	string viewImagePath = string.Empty;

	#region トランジションメソッド

	private void OnValidate()
	{
		// Runs on inspector edits, so moving the slider updates the material at once.
		Renge = renge;
	}

	public void LoadBackGroundData(GraphicObjectController graphicObj)
	{
		graphicController = graphicObj;
	}

	public GraphicObjectController GetScreenGraphicObject()
	{
		if (graphicController == null)
		{
			graphicController = gameObject.GetComponentInChildren<GraphicObjectController>(true);
		}
		return graphicController;
	}

	public GraphicObjectController SurrenderObject()
	{
		GraphicObjectController backGround = GetScreenGraphicObject();
		return backGround;
	}

	#endregion


	/// <summary>
	/// マスクのトランジション
	/// </summary>
	/// <param name="range">トランジション範囲</param>
	public void MaskCutout(float range)
	{
		// Without an image there is no material to update, so the call does nothing.
		if (transitionImage == null)
			return;

		transitionImage.material.SetFloat("_Range", range);
	}
}
