using UnityEngine;
using System;

/// <summary>
/// Holds the message now on screen for the save data. The value always exists, so it can be read
/// before the first message is shown.
/// </summary>
[Serializable]
public class SetTextCurrentValue
{
	[SerializeField]
	private TextCurrentValue textCurrentValue;

	public SetTextCurrentValue()
	{
		if (textCurrentValue == null)
		{
			textCurrentValue = new TextCurrentValue();
		}
	}

	#region プロパティ
	public TextCurrentValue TextCurrentValue
	{
		get { return textCurrentValue; }
		set { textCurrentValue = value; }
	}
	#endregion

	#region メソット
	/// <summary>
	/// 表示中のメッセージを登録する
	/// </summary>
	/// <param name="messageNo">ファイル内で読み終えたメッセージの数</param>
	/// <param name="readTextFile">スクリプトファイル名</param>
	/// <param name="sendMessage">文章</param>
	/// <param name="charaName">話者の名前</param>
	/// <param name="charaFace">表情名</param>
	/// <param name="charaBody">立ち絵名</param>
	public void SetTextCurrent(int messageNo, string readTextFile, string sendMessage, string charaName, string charaFace, string charaBody)
	{
		textCurrentValue.MessageNo = messageNo;
		textCurrentValue.ReadTextFile = readTextFile;
		textCurrentValue.SendMessage = sendMessage;
		textCurrentValue.CharaName = charaName;
		textCurrentValue.CharaFace = charaFace;
		textCurrentValue.CharaBody = charaBody;
	}

	/// <summary>
	/// 表示中のメッセージを取得する
	/// </summary>
	public TextCurrentValue GetTextCurrentValue()
	{
		return textCurrentValue;
	}
	#endregion
}
