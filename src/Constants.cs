public static class Constants
{
    // XP is not reset on level up, so each entry is the total XP that completes that level. Each
    // step is larger than the largest single gain (GivePoints gives 1000), so one gain never
    // crosses two caps.
    public static readonly float[] XpRequiredToCompleteLevel =
    {
        500, 1600, 2800, 4100, 5500, 7000, 8600, 10300, 12100, 14000,
        16000, 18100, 20300, 22600, 25000, 27500, 30100, 32800, 35600, 38500,
        41500, 44600, 47800, 51100, 54500, 58000, 61600, 65300, 69100, 73000
    };

    public static readonly string[] Lion_Names = { "Zuri", "Jabari", "Asante", "Amani", "Tau", "Imani", "Baraka", "Dalila", "Kamau", "Neema" };

    public const int XpKillAnimal = 50;

    // Enemy health regenerates once per tenth of this many seconds.
    public const float IncreaseEnemyHealthBy = 20;
}
