/// <summary>
/// Returns the Japanese weather word for the enum's integer value.
/// </summary>
public static class WeatherTypeExt
{
	public static string GetWeather( this WeatherType value )
	{
		var weatherList = new string[]{
				"晴れ",
				"曇り",
				"雨"
				};
		return weatherList[( int )value];
	}
}
