/*
 * Tracks the player's XP toward the next level, draws it as a fill bar and text, and handles
 * level-ups: it raises the saved level, grants gems, queues pop-ups that wait for any open
 * PopUp-tagged object, and may turn an owned cub into a partner. QuestManager feeds quest prizes
 * back in through IncreaseInXp. Each frame it advances game time through GameManager, checks the
 * Escape key, and shows the night-vision button only at night. Start loads the save, builds the
 * quests, reads the level's XP target and finds the weather object that Update relies on.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

//It manages overall progression of the game from the beginning to the latest possible date
public class LevelManager : MonoBehaviour
{
    public Text XpText;
    public Image XpFill;
    private float CurrentLevelXP;
    private float MaxLevelXP;
    public GameObject Lioness;
    public GameObject Cub;
    public UniStormMobileWeatherSystem_C UniStrom;
    public GameObject DenStats;

    private bool ActiveNightVision = false;

    // Use this for initialization
    void Start()
    {

        // Saved data is loaded only when FirstTimeGameRun is true. setQuest checks the same flag
        // to choose between the saved quest string and the bundled default.
        if (UserPrefs.FirstTimeGameRun)
        {
            UserPrefs.Load();
        }
        // The quests are read once the saved game is loaded; QuestStats shows them when it starts.
        SingletonForScripts<QuestManager>.Instance.setQuest();
        Start_Xp();
        SingletonForScripts<AdsManager>.Instance.RequestAd();
        // Update reads this reference every frame, so an object tagged UniStorm with this
        // component must exist in the scene.
        UniStrom = GameObject.FindWithTag("UniStorm").GetComponent<UniStormMobileWeatherSystem_C>();
    }

    private void Update()
    {
        SingletonForScripts<GameManager>.Instance.Update_IncreaseTime();
        checkifGameQuit();

        // Night runs from hours above 18 through 24 and from 0 up to 7. At 20 the button shows; at
        // 7 or 12 it is hidden and night vision is switched off.
        if ((UniStrom.Hour > 18 && UniStrom.Hour <= 24) || (UniStrom.Hour >= 0 && UniStrom.Hour < 7))
        {

            SingletonForScripts<UIReferenceManager>.Instance.ShowButton("NightVision");
        }
        else
        {
            SingletonForScripts<UIReferenceManager>.Instance.HideButton("NightVision");
            SingletonForScripts<EffectReferance>.Instance.SwitchOffNightVision();
        }
    }
    private void SetSystem()
    {
        // This is the fraction of the bar that is filled; for example, 250 of 1000 XP gives 0.25.
        XpFill.fillAmount = (CurrentLevelXP / MaxLevelXP);
        XpText.text = "XP : " + CurrentLevelXP + "/" + MaxLevelXP;
    }
    public void setXp(float _CurrentValue, float _MaxValue)
    {
        CurrentLevelXP = _CurrentValue;
        MaxLevelXP = _MaxValue;
        SetSystem();
        UserPrefs.saveXp();
    }
    public void Start_Xp()
    {
        // XP targets are indexed by the zero-based saved level, the same value that the level
        // label shows plus one.
        MaxLevelXP = Constants.XpRequiredToCompleteLevel[UserPrefs.CurrentLevel];
        setXp(UserPrefs.CurrentLevelXP, MaxLevelXP);
        CurrentLevelXP = UserPrefs.CurrentLevelXP;
    }
    public void IncreaseInXp(float Value)
    {

        // Once the bar is full, further gains are ignored until Start_Xp loads a new target. The
        // closing setXp still redraws and saves.
        if (CurrentLevelXP < MaxLevelXP)
        {
            CurrentLevelXP += Value;
            UserPrefs.CurrentLevelXP = CurrentLevelXP;
            // With 900 of 1000, a gain of 150 gives 1050 and levels up. A gain of 50 gives 950 and
            // only shows the floating text.
            if (CurrentLevelXP >= MaxLevelXP)
            {
                UserPrefs.CurrentLevel++;
                UserPrefs.Gems += 2;

                StartCoroutine(ShowLevelUpPopUp());

                SingletonForScripts<GameManager>.Instance.SetCurrentPlayerSetUp();
                SingletonForScripts<SoundManager>.Instance.playGameEffectSound("LevelUp");
                GameObject.Find("Level").GetComponentInChildren<Text>().text = "Lvl : " + (UserPrefs.CurrentLevel + 1).ToString();
                if (!UserPrefs.hasRated)
                {
                    StartCoroutine(ShowRateUspopup());
                }
                // Level index 7, shown as Lvl : 8, turns an owned cub that has not grown into a
                // partner. ActiveCubAsPartner clears hasCub, so this happens once.
                if (UserPrefs.CurrentLevel >= 7 && UserPrefs.hasCub && !UserPrefs.isGrownCubUp)
                {
                    ActiveCubAsPartner();
                }
                // Reloads the target for the new level index and the XP that UserPrefs now holds.
                Start_Xp();
                UserPrefs.Save();

            }
            else
            {
                GameObject getPoints = Instantiate(Resources.Load("UIPrefabs/GetPoints"), Vector3.zero, Quaternion.identity) as GameObject;
                // Integer Random.Range excludes its upper bound, so the text lands between x =
                // -150 and 149. It is destroyed after one second.
                getPoints.GetComponentInChildren<Text>().rectTransform.localPosition = new Vector3(Random.Range(-150, 150), 0, 0);
                getPoints.GetComponentInChildren<Text>().text = "Xp +" + Value.ToString();
                Destroy(getPoints, 1);
            }
        }
        setXp(CurrentLevelXP, MaxLevelXP);
    }

    IEnumerator ShowLevelUpPopUp()
    {
        // Polls once a second while any PopUp-tagged object exists, so the level-up notice waits
        // for other pop-ups to close.
        while (GameObject.FindWithTag("PopUp"))
        {
            yield return new WaitForSeconds(1f);
        }
        SingletonForScripts<GAManager>.Instance.LogDesignEvent("GamePlay:LevelUp" + UserPrefs.CurrentLevel);
        Instantiate(Resources.Load("UI/LevelUp"), Vector3.zero, Quaternion.identity);
    }
    IEnumerator ShowRateUspopup()
    {
        // Both coroutines start on the same level-up. This one waits two seconds before polling,
        // so when no other pop-up is open, the undelayed level-up notice is created first.
        yield return new WaitForSeconds(2f);

        while (GameObject.FindWithTag("PopUp"))
        {
            yield return new WaitForSeconds(1f);
        }
        Instantiate(Resources.Load("UI/Enjoying"));
    }

    public void GivePoints()
    {
        IncreaseInXp(1000);
    }

    public void ActiveLioness()
    {

        Instantiate(Resources.Load("Prefabs/lionessPartner"), GameObject.FindWithTag("Player").transform.position + new Vector3(15, 0, -15), Quaternion.identity);
    }

    public void ActiveCubAsPartner()
    {
        // The flags change before spawning, so the level check in IncreaseInXp does not fire for
        // this cub again.
        UserPrefs.hasCub = false;
        UserPrefs.isGrownCubUp = true;

        GameObject cub = Instantiate(Resources.Load("Prefabs/LionPartner"), GameObject.FindWithTag("Player").transform.position + new Vector3(15, 0, -15), Quaternion.identity) as GameObject;
        cub.GetComponent<Controller>().Name = Constants.Lion_Names[UnityEngine.Random.Range(0, Constants.Lion_Names.Length)];
        cub.gameObject.name = cub.GetComponent<Controller>().Name;
        UserPrefs.Save();

    }

    void checkifGameQuit()
    {
        // Escape first closes the open pop-up, then leaves the loading menu, and only otherwise
        // loads scene index 0.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (GameObject.FindWithTag("PopUp"))
            {
                GameObject.FindWithTag("PopUp").GetComponent<PopUp>().OnButtonPress("BackButton");
            }
            else if (GameObject.FindWithTag("LoadingUi"))
            {
                GameObject.FindWithTag("LoadingUi").GetComponent<MainMenu>().ExitMenu();
            }
            else
            {
                SingletonForScripts<GameManager>.Instance.LoadLevel(0);
            }
        }
    }
}
