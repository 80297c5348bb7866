using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One script file known to the read record: the number it was registered under and the numbers
/// of its messages that have been read.
/// </summary>
[Serializable]
public class ReadTextFile
{
	[SerializeField]
	private int readingNo;
	[SerializeField]
	private string readingFile = string.Empty;
	[SerializeField]
	private List<int> readMessageList = new List<int>();

	public ReadTextFile()
	{
	}

	#region プロパティ
	/// <summary>
	/// 登録番号（最初のファイルが1）
	/// </summary>
	public int ReadingNo
	{
		get { return readingNo; }
		set { readingNo = value; }
	}

	/// <summary>
	/// スクリプトファイル名
	/// </summary>
	public string ReadingFile
	{
		get { return readingFile; }
		set { readingFile = value; }
	}

	/// <summary>
	/// 既読のメッセージ番号
	/// </summary>
	public List<int> ReadMessageList
	{
		get { return readMessageList; }
		set { readMessageList = value; }
	}
	#endregion
}
