using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : SingletonForScripts<GameManager>
{
    public float PlayTime;

    // Called every frame by LevelManager: counts the time played.
    public void Update_IncreaseTime()
    {
        PlayTime += Time.deltaTime;
    }

    /// <summary>
    /// The player's health grows by 10 a level and is refilled.
    /// </summary>
    public void SetCurrentPlayerSetUp()
    {
        GameObject.FindWithTag("Player").GetComponent<Controller>().Health = 100 + UserPrefs.CurrentLevel * 10;
    }

    public void LoadLevel(int index)
    {
        SceneManager.LoadScene(index);
    }
}
