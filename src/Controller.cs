using UnityEngine;

/// <summary>
/// A lion of the player's side: the player, a partner, or a defeated lion that can join the clan.
/// </summary>
public class Controller : MonoBehaviour
{
    public string Name;
    public string DataKey;
    public bool isFemale;
    public float Health = 100;

    public void gethit(float damageAmount)
    {
        Health -= damageAmount;
    }

    /// <summary>
    /// Keeps this lion's name under its DataKey.
    /// </summary>
    public void SaveData()
    {
        PlayerPrefs.SetString(DataKey, Name);
        PlayerPrefs.Save();
    }
}
