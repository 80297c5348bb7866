using UnityEngine;
using System;

/// <summary>
/// The message now on screen: its number, file, text and speaker. It is saved with a save slot, so
/// a load can resume at this message and show it again.
/// </summary>
[Serializable]
public class TextCurrentValue
{
	[SerializeField]
	private int messageNo;
	[SerializeField]
	private string readTextFile = string.Empty;
	[SerializeField]
	private string sendMessage = string.Empty;
	[SerializeField]
	private string charaName = string.Empty;
	[SerializeField]
	private string charaFace = string.Empty;
	[SerializeField]
	private string charaBody = string.Empty;

	public TextCurrentValue()
	{
	}

	#region プロパティ
	/// <summary>
	/// Number of messages of the file read up to and including this one, counted from 1.
	/// </summary>
	public int MessageNo
	{
		get { return messageNo; }
		set { messageNo = value; }
	}

	/// <summary>
	/// Script file the message comes from.
	/// </summary>
	public string ReadTextFile
	{
		get { return readTextFile; }
		set { readTextFile = value; }
	}

	/// <summary>
	/// 表示した文章
	/// </summary>
	public string SendMessage
	{
		get { return sendMessage; }
		set { sendMessage = value; }
	}

	/// <summary>
	/// 話者の名前
	/// </summary>
	public string CharaName
	{
		get { return charaName; }
		set { charaName = value; }
	}

	/// <summary>
	/// 顔パネルの表情名
	/// </summary>
	public string CharaFace
	{
		get { return charaFace; }
		set { charaFace = value; }
	}

	/// <summary>
	/// 顔パネルの立ち絵名
	/// </summary>
	public string CharaBody
	{
		get { return charaBody; }
		set { charaBody = value; }
	}
	#endregion
}
