/// <summary>
/// ゴトー機能したときに退避する情報をまとめた
/// </summary>
public class GoSubValue
{
	private int nestNumber; //ネスト回数

	private string goLabelName; // ラベル名
	private string nowFileName; //　現在のファイル名

	private int returnLine; // 戻れる行数
	private string nextFileName; // 飛び先のファイル名
	private int nowCurrentLine; // 今の行数

	// コンストラクタ
	public GoSubValue(int _nestNumber, string _goLabelName, string _nowFileName, int _returnLine, string _nextFileName, int _nowCurrentLine)
	{
		// All six arguments are stored exactly as passed, without checks, so null file or label
		// names and negative line numbers are kept as given.
		nestNumber = _nestNumber;
		goLabelName = _goLabelName;
		nowFileName = _nowFileName;
		returnLine = _returnLine;
		nextFileName = _nextFileName;
		nowCurrentLine = _nowCurrentLine;
	}

	#region プロパティ
	/// <summary>
	/// Every setter is private and only the constructor writes the fields, so a GoSubValue cannot
	/// change once it is built; recording a different jump means creating a new instance.
	/// </summary>
	public int NestNumber
	{
		get { return nestNumber; }
		private set { nestNumber = value; }
	}

	public string GoLabelName
	{
		get { return goLabelName; }
		private set { goLabelName = value; }
	}

	public string NowFileName
	{
		get { return nowFileName; }
		private set { nowFileName = value; }
	}

	public int ReturnLine
	{
		get { return returnLine; }
		private set { returnLine = value; }
	}

	public string NextFileName
	{
		get { return nextFileName; }
		private set { nextFileName = value; }
	}

	public int NowCurrentLine
	{
		get { return nowCurrentLine; }
		private set { nowCurrentLine = value; }
	}
	#endregion
}
