/// <summary>
/// Returns a weekday's one-kanji Japanese name, indexed by the enum's integer value.
/// </summary>
public static class DayTypeExt
{
	public static string GetDay( this DayType value )
	{
			string[] dayList = new string[]{
				"月",
				"火",
				"水",
				"木",
				"金",
				"土",
				"日"
			};
			return dayList[( int )value];
	}
}
