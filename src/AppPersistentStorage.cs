using UnityEngine;

/// <summary>
/// Values kept between sessions, over PlayerPrefs.
/// </summary>
public static class AppPersistentStorage
{
    public static int GetIntDefaultTo(string key, int defaultValue)
    {
        return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) : defaultValue;
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }
}

/// <summary>
/// Keys of the values in AppPersistentStorage.
/// </summary>
public static class HPConstants
{
    public const string score = "score";
}
