using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The return frames of \GOSUB calls into another script position, newest last. \RETURN takes the
/// last frame and removes it.
/// </summary>
[Serializable]
public class SetGoSubValue
{
	[SerializeField]
	private List<GoSubValue> goSubValueList;

	public SetGoSubValue()
	{
		if (goSubValueList == null)
		{
			goSubValueList = new List<GoSubValue>();
		}
	}

	#region プロパティ
	public List<GoSubValue> GoSubValueList
	{
		get { return goSubValueList; }
		set { goSubValueList = value; }
	}
	#endregion

	#region メソット
	/// <summary>
	/// 戻り先を積む。The nest number is the depth of the new frame, 1 for the outermost call.
	/// </summary>
	/// <param name="goLabelName">飛び先のラベル名</param>
	/// <param name="nowFileName">戻り先のファイル名</param>
	/// <param name="returnLine">戻り先の行</param>
	/// <param name="nextFileName">飛び先のファイル名</param>
	/// <param name="nowCurrentLine">戻り先のメッセージ番号</param>
	public void SetGoSub(string goLabelName, string nowFileName, int returnLine, string nextFileName, int nowCurrentLine)
	{
		GoSubValue goSubValue = new GoSubValue(goSubValueList.Count + 1, goLabelName, nowFileName, returnLine, nextFileName, nowCurrentLine);
		goSubValueList.Add(goSubValue);
	}
	#endregion
}
