/// <summary>
/// VB系の文字操作メソッド
/// </summary>
public class VBStrings {

	/// <summary>
	/// VB系のLeft
	/// </summary>
	/// <param name="stTarget">文字列</param>
	/// <param name="iLength">文字列の長さ</param>
	/// <returns></returns>
	public static string Left(string stTarget, int iLength) {

		//要求文字列長さが元の文字列長さを超えた場合は元の文字列をそのまま返す
		if (iLength <= stTarget.Length) {
			// Substring throws on a negative length; a null target throws on the Length check.
			return stTarget.Substring(0, iLength);
		} else {
			// Example: Left("abc", 5) returns "abc".
			return stTarget;
		}
	}

	/// <summary>
	/// VB系のMid
	/// </summary>
	/// <param name="stTarget">文字列</param>
	/// <param name="iStart">開始文字列:1始まり</param>
	/// <returns></returns>
	public static string Mid(string stTarget, int iStart) {

		//開始位置が文字列長内なら、そこから末尾までを返す
		if (iStart <= stTarget.Length) {
			// iStart is 1-based: Mid("abcde", 2) returns "bcde". An iStart below 1 makes Substring
			// throw.
			return stTarget.Substring(iStart - 1);
		} else {
			//開始位置が文字列長外なら、空文字列を返す
			return string.Empty;
		}
	}

	/// <summary>
	/// VB系のMid
	/// </summary>
	/// <param name="stTarget">文字列</param>
	/// <param name="iStart">開始文字列:1始まり</param>
	/// <param name="iLength">文字列の長さ</param>
	/// <returns></returns>
	public static string Mid(string stTarget, int iStart, int iLength) {

		//開始位置が文字列長内なら
		if (iStart <= stTarget.Length) {
			//開始位置から要求文字長以内が文字列長内なら指定部分を返す
			if (iStart + iLength - 1 <= stTarget.Length) {
				// Example: Mid("abcde", 2, 3) returns "bcd"; Mid("abcde", 4, 9) falls to the
				// branch below and returns "de".
				return stTarget.Substring(iStart - 1, iLength);
			} else {
				//開始位置から要求文字長以内が文字列長外なら開始位置から末尾までを返す
				return stTarget.Substring(iStart - 1);
			}
		} else {
			//開始位置が文字列長外なら、空文字列を返す
			return string.Empty;
		}
	}

	/// <summary>
	/// VB系のRight
	/// </summary>
	/// <param name="stTarget">文字列</param>
	/// <param name="iLength">文字列の長さ</param>
	/// <returns></returns>
	public static string Right(string stTarget, int iLength) {

		//要求文字列長さが元の文字列長さを超えた場合は元の文字列をそのまま返す
		if (iLength <= stTarget.Length) {
			// Example: Right("abcde", 2) returns "de".
			return stTarget.Substring(stTarget.Length - iLength);
		} else {
			return stTarget;
		}
	}
}
