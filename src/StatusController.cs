using UnityEngine;
using CaltaDex;

/// <summary>
/// ステータスコントローラー
/// </summary>
public class StatusController : MonoBehaviour
{
	#region UnityMethod

	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}

    #endregion UnityMethod
}
