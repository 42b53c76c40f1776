/// <summary>
/// Reads and writes the current score in persistent storage, defaulting to 0.
/// </summary>
public class AppSettings
{
	public static int CurrentScore
	{
		get { return AppPersistentStorage.GetIntDefaultTo (HPConstants.score, 0); }
		set { AppPersistentStorage.SetInt (HPConstants.score, value); }
	}
}
