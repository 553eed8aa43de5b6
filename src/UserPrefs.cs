using UnityEngine;

/// <summary>
/// The saved game, held in memory and kept in PlayerPrefs. isSound and isMusic set to true mean
/// muted. CurrentLevel is zero-based.
/// </summary>
public static class UserPrefs
{
    public static int CurrentLevel;
    public static float CurrentLevelXP;
    public static int Gems;
    public static bool hasRated;
    public static bool hasCub;
    public static bool isGrownCubUp;
    public static bool isSound;
    public static bool isMusic;
    public static string QuestData = string.Empty;
    public static int QuestCompleted;

    /// <summary>
    /// False on a new game, true once the game has been saved.
    /// </summary>
    public static bool FirstTimeGameRun
    {
        get { return PlayerPrefs.GetInt("FirstTimeGameRun") == 1; }
    }

    public static void Load()
    {
        CurrentLevel = PlayerPrefs.GetInt("CurrentLevel");
        CurrentLevelXP = PlayerPrefs.GetFloat("CurrentLevelXP");
        Gems = PlayerPrefs.GetInt("Gems");
        hasRated = PlayerPrefs.GetInt("hasRated") == 1;
        hasCub = PlayerPrefs.GetInt("hasCub") == 1;
        isGrownCubUp = PlayerPrefs.GetInt("isGrownCubUp") == 1;
        isSound = PlayerPrefs.GetInt("isSound") == 1;
        isMusic = PlayerPrefs.GetInt("isMusic") == 1;
        QuestData = PlayerPrefs.GetString("QuestData");
        QuestCompleted = PlayerPrefs.GetInt("QuestCompleted");
    }

    public static void Save()
    {
        PlayerPrefs.SetInt("FirstTimeGameRun", 1);
        PlayerPrefs.SetInt("CurrentLevel", CurrentLevel);
        PlayerPrefs.SetFloat("CurrentLevelXP", CurrentLevelXP);
        PlayerPrefs.SetInt("Gems", Gems);
        PlayerPrefs.SetInt("hasRated", hasRated ? 1 : 0);
        PlayerPrefs.SetInt("hasCub", hasCub ? 1 : 0);
        PlayerPrefs.SetInt("isGrownCubUp", isGrownCubUp ? 1 : 0);
        PlayerPrefs.SetInt("isSound", isSound ? 1 : 0);
        PlayerPrefs.SetInt("isMusic", isMusic ? 1 : 0);
        PlayerPrefs.SetString("QuestData", QuestData);
        PlayerPrefs.SetInt("QuestCompleted", QuestCompleted);
        PlayerPrefs.Save();
    }

    public static void saveXp()
    {
        PlayerPrefs.SetFloat("CurrentLevelXP", CurrentLevelXP);
        PlayerPrefs.Save();
    }

    public static void SaveQuest()
    {
        PlayerPrefs.SetString("QuestData", QuestData);
        PlayerPrefs.Save();
    }
}
