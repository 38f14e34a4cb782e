using UnityEngine;

/// <summary>
/// The saved level progress, kept in PlayerPrefs under "key", the value lvl reads to pick the level.
/// </summary>
public class levelmanager : MonoBehaviour
{
    public static int GetLevel()
    {
        return PlayerPrefs.GetInt("key");
    }

    public static void UpdateLevel(int level)
    {
        PlayerPrefs.SetInt("key", level);
    }

    public static void setLevel(int level)
    {
        PlayerPrefs.SetInt("key", level);
    }
}
