namespace CaltaDex.UI
{
	/// <summary>
	/// 比較処理クラス
	/// </summary>
	public static class Compare
	{
		/// <summary>
		/// 数字を含む文字列の比較
		/// Compares two strings so that runs of digits count by their value: "BgmName2" comes
		/// before "BgmName10". Other characters compare by their code.
		/// </summary>
		/// <param name="a">比較する文字列</param>
		/// <param name="b">比較する文字列</param>
		/// <returns>Less than 0 when a comes first, 0 when equal, more than 0 when b comes first.</returns>
		public static int NumberString(string a, string b)
		{
			int i = 0;
			int j = 0;
			while (i < a.Length && j < b.Length)
			{
				if (char.IsDigit(a[i]) && char.IsDigit(b[j]))
				{
					// Each run of digits is compared as a number: leading zeros are skipped, a
					// longer run is the larger number, and runs of the same length compare digit
					// by digit.
					int startA = i;
					int startB = j;
					while (i < a.Length && char.IsDigit(a[i]))
					{
						i++;
					}
					while (j < b.Length && char.IsDigit(b[j]))
					{
						j++;
					}
					string numberA = a.Substring(startA, i - startA).TrimStart('0');
					string numberB = b.Substring(startB, j - startB).TrimStart('0');
					if (numberA.Length != numberB.Length)
					{
						return numberA.Length - numberB.Length;
					}
					int result = string.CompareOrdinal(numberA, numberB);
					if (result != 0)
					{
						return result;
					}
				}
				else
				{
					if (a[i] != b[j])
					{
						return a[i] - b[j];
					}
					i++;
					j++;
				}
			}
			return (a.Length - i) - (b.Length - j);
		}
	}
}
