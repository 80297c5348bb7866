/*
 * Serializable wrapper around one string flag, written by SetEnvAutoValue.SetAutoValue.
 */
using UnityEngine;
using System;

[Serializable]
public class EnvAutoValue
{

	[SerializeField]
	private string autoPlayFlag;

	#region プロパティ

	public string AutoPlayFlag
	{
		get { return autoPlayFlag; }
		set { autoPlayFlag = value; }
	}
	#endregion
}
