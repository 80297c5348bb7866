using System.Globalization;

/// <summary>
/// 文字列変換 used by the script commands on their arguments.
/// </summary>
public static class TextConversion
{
	/// <summary>
	/// 分割文字で文字列を分割する (SetFilterValue.ConversionSplitText does the same). An empty text
	/// gives null.
	/// </summary>
	/// <param name="targetText">分割したい文字列</param>
	/// <param name="targetChar">分割する文字</param>
	/// <returns>分割した文字列の配列</returns>
	public static string[] ConversionSplteText(string targetText, char targetChar)
	{
		if (targetText == string.Empty)
		{
			return null;
		}
		string[] targetCharConversion = targetText.Split(targetChar);

		return targetCharConversion;
	}

	/// <summary>
	/// ダブルクォーテーションを全て取り除く, so "\"PosBg\"" becomes PosBg.
	/// </summary>
	public static string DoubleQuotationRemove(string text)
	{
		return text.Replace("\"", string.Empty);
	}

	/// <summary>
	/// 単語の先頭だけを大文字にする, so "open" and "OPEN" both become "Open", the name of the enum
	/// member they stand for.
	/// </summary>
	public static string ToTitleCase(string text)
	{
		return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(text.ToLowerInvariant());
	}
}
