/// <summary>
/// Holds the environment auto-play flag object, which stays null until SetAutoValue first runs;
/// that call creates it on demand and then overwrites only AutoPlayFlag.
/// </summary>
public class SetEnvAutoValue
{

	#region プロパティ
	private EnvAutoValue envAutoValue;

	public EnvAutoValue EnvAutoValue
	{
		get { return envAutoValue; }
		set { envAutoValue = value; }
	}
	#endregion

	#region メソド

	/// <summary>
	/// envをオートにするかどうかのフラグ
	/// </summary>
	/// <param name="autoPlayFlag"></param>
	public void SetAutoValue(string autoPlayFlag)
	{
		if(envAutoValue==null)
		{
			envAutoValue = new EnvAutoValue();
		}

		envAutoValue.AutoPlayFlag = autoPlayFlag;
		
	}
	#endregion
}
