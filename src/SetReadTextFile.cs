using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The script files read so far, each with its registration number and its read messages.
/// </summary>
[Serializable]
public class SetReadTextFile
{
	[SerializeField]
	private List<ReadTextFile> readTextFileList;

	public SetReadTextFile()
	{
		if (readTextFileList == null)
		{
			readTextFileList = new List<ReadTextFile>();
		}
	}

	#region プロパティ
	public List<ReadTextFile> ReadTextFileList
	{
		get { return readTextFileList; }
		set { readTextFileList = value; }
	}
	#endregion

	#region メソット
	/// <summary>
	/// スクリプトファイルを登録する
	/// </summary>
	/// <param name="readingNo">登録番号</param>
	/// <param name="readingFile">スクリプトファイル名</param>
	public void RegisterReadTextFile(int readingNo, string readingFile)
	{
		ReadTextFile readTextFile = new ReadTextFile();
		readTextFile.ReadingNo = readingNo;
		readTextFile.ReadingFile = readingFile;
		readTextFileList.Add(readTextFile);
	}

	/// <summary>
	/// メッセージを既読にする。A file that was never registered (such as macro.snr, which is read
	/// without registering) keeps no record.
	/// </summary>
	/// <param name="readingFile">スクリプトファイル名</param>
	/// <param name="messageNo">ファイル内のメッセージ番号</param>
	public void SetReadText(string readingFile, int messageNo)
	{
		ReadTextFile readTextFile = readTextFileList.Find(x => x.ReadingFile == readingFile);
		if (readTextFile == null)
		{
			return;
		}
		if (!readTextFile.ReadMessageList.Contains(messageNo))
		{
			readTextFile.ReadMessageList.Add(messageNo);
		}
	}
	#endregion
}
