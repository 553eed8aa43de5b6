/*
 * Runs each gameplay job of the game through the scene the way the scene or a button would start
 * it, then checks the visible result: labels, fill amounts, spawned clones, playing clips, saved
 * prefs and singleton counters. Every test starts from a freshly built scene made by the base
 * class. Some tests save UserPrefs and call Restart to check what the next start loads.
 * Engine.Wait and Engine.Frame move game time forward so that delayed popups, respawns, healing
 * and object removal can be observed.
 */
using System.Collections.Generic;
using System.Linq;
using BehaviorDesigner.Runtime;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test for each job of the game, started as the scene or a button starts it.
public class JobTests : SceneTest
{
    /// <summary>
    /// Polls for up to 300 frames until the object exists; it returns quietly on timeout, so the
    /// caller's next lookup fails instead.
    /// </summary>
    static void WaitFor(string name)
    {
        for (int i = 0; i < 300 && Find(name) == null; i++)
        {
            Engine.Frame();
        }
    }

    [Fact]
    public void StartOfPlayLoadsTheSavedLevelAndRequestsAnAd()
    {
        UserPrefs.CurrentLevel = 1;
        UserPrefs.CurrentLevelXP = 1000;
        UserPrefs.Save();
        Restart();
        // The bar fill is XP over the level's cap, 1000 / 1600 = 0.625.
        Assert.Equal("XP : 1000/1600", Label("XpText"));
        Assert.Equal(0.625f, Get<Image>("XpFill").fillAmount);
        // One ad request is counted from scene start alone.
        Assert.Equal(1, SingletonForScripts<AdsManager>.Instance.Requests);
    }

    [Fact]
    public void XpShowsAPopupAndCrossingTheCapLevelsUp()
    {
        Level.IncreaseInXp(100);
        // The popup clone is found by its instantiated name and is gone after one second.
        Assert.Equal("Xp +100", Label("GetPoints(Clone)"));
        Engine.Wait(1);
        Assert.True(Find("GetPoints(Clone)") == null);

        // The total of 100 + 450 = 550 is kept after the level-up and is then measured against
        // level 1's cap of 1600. The label shows CurrentLevel + 1, so level 1 reads "Lvl : 2".
        Level.IncreaseInXp(450);
        Assert.Equal(1, UserPrefs.CurrentLevel);
        Assert.Equal(2, UserPrefs.Gems);
        Assert.Equal("Lvl : 2", Label("Level"));
        Assert.Equal("XP : 550/1600", Label("XpText"));
        Assert.Equal("levelUp", Sound.gamePlayEffectsSource.Playing.name);
        Assert.Equal(110, Get<Controller>("Player").Health);
        // The new level is already written to PlayerPrefs, not just held in UserPrefs.
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.NotNull(Find("LevelUp(Clone)"));
        // Closing the level-up popup with Escape leads, after three seconds, to the Enjoying
        // popup; RuleTests shows that it depends on hasRated.
        Engine.Press(KeyCode.Escape);
        Engine.Wait(3);
        Assert.NotNull(Find("Enjoying(Clone)"));
    }

    [Fact]
    public void PartnersSpawnBesideThePlayerAndTheCubGrowsUpOnlyOnce()
    {
        Level.ActiveLioness();
        Assert.Equal(new Vector3(15, 0, -15), Find("lionessPartner(Clone)").transform.position);

        UserPrefs.CurrentLevel = 6;
        UserPrefs.CurrentLevelXP = 8500;
        UserPrefs.hasCub = true;
        UserPrefs.Save();
        Restart();
        Level.IncreaseInXp(200);
        // Assert.Single requires exactly one controller whose Name is one of Lion_Names, so the
        // grown cub is the only partner in the scene.
        Controller cub = Assert.Single(Object.FindObjectsOfType<Controller>(), c => Constants.Lion_Names.Contains(c.Name));
        Assert.Equal(cub.Name, cub.name);
        Assert.False(UserPrefs.hasCub);
        Assert.True(UserPrefs.isGrownCubUp);
        // Two more gains take the level from 6 to 8; the single-partner check that follows shows
        // the cub does not grow a second time.
        Level.IncreaseInXp(1000);
        Level.IncreaseInXp(1000);
        Assert.Equal(8, UserPrefs.CurrentLevel);
        Assert.Single(Object.FindObjectsOfType<Controller>(), c => Constants.Lion_Names.Contains(c.Name));
    }

    [Fact]
    public void NightVisionButtonShowsFromHour19To6()
    {
        var weather = Get<UniStormMobileWeatherSystem_C>("UniStorm");
        // The pairs test both edges of the window: hours 19 and 6 are inside it, and hours 18 and
        // 7 are outside it.
        foreach (var (hour, shown) in new[] { (19, true), (6, true), (7, false), (18, false) })
        {
            weather.Hour = hour;
            Engine.Frame();
            Assert.Equal(shown, Find("HUD/NightVision").activeSelf);
        }
        // Only the button appears; the night vision effect itself stays off.
        Assert.False(Find("Camera/NightVisionEffect").activeSelf);
    }

    [Fact]
    public void BackKeyClosesThePopupThenTheLoadingMenuThenLoadsSceneZero()
    {
        Object.Instantiate(Resources.Load("UI/LevelUp"));
        Engine.Press(KeyCode.Escape);
        // The first Escape removes the PopUp-tagged object and leaves the LoadingUi-tagged object
        // in place.
        Assert.Null(GameObject.FindWithTag("PopUp"));
        Assert.NotNull(GameObject.FindWithTag("LoadingUi"));
        Engine.Press(KeyCode.Escape);
        Assert.Null(GameObject.FindWithTag("LoadingUi"));
        // Log holds console output captured by the base class, so a scene load shows up as text in
        // it.
        Assert.DoesNotContain("scene 0", Log.ToString());
        Engine.Press(KeyCode.Escape);
        Assert.Contains("scene 0 loaded", Log.ToString());
    }

    [Fact]
    public void QuestListComesFromTheQuestFileOnANewGameAndFromTheSaveOtherwise()
    {
        Assert.Equal(new[] { "Zebra", "Lion" }, Quests.KillObjects.Select(q => q.KillObjectName));
        Assert.Equal(new[] { "Den", "Water", "PowerAttack", "ElectricAttack", "FindCub", "Mate" }, Quests.TaskObj.Select(q => q.Name));
        Assert.Equal(2, Quests.EatObj.Count);

        // Records are separated by '|' after a leading '+'. Their comma-separated fields carry the
        // kind, a count, the object name, a True/False flag and more. The Zebra record flagged
        // True does not come back as an active kill quest.
        UserPrefs.QuestData = "+kill,1,Zebra,True,10,Done|kill,3,Fox,False,20,Hunt foxes|";
        UserPrefs.Save();
        Restart();
        Assert.Equal("Fox", Assert.Single(Quests.KillObjects).KillObjectName);
        // The save holds no task records, so no task quests are loaded from the quest file either.
        Assert.Empty(Quests.TaskObj);
    }

    [Fact]
    public void CompletingAQuestGivesGemsAndShowsThePrizeAfterOtherPopups()
    {
        Object.Instantiate(Resources.Load("UI/LevelUp"));
        // The Zebra kill quest needs two kills: the first kill gives no gem and the second gives
        // one.
        Quests.KillQuestCheck("Zebra");
        Assert.Equal(0, UserPrefs.Gems);
        Quests.KillQuestCheck("Zebra");
        Assert.Equal(1, UserPrefs.Gems);
        // The finished record is saved to PlayerPrefs at once, with a count of 0 and the flag
        // True.
        Assert.Contains("kill,0,Zebra,True", PlayerPrefs.GetString("QuestData"));
        Engine.Wait(4);
        // While the LevelUp popup is open, the prize popup is held back even after four seconds.
        Assert.True(Find("Quest Complete(Clone)") == null);

        Engine.Press(KeyCode.Escape);
        WaitFor("Quest Complete(Clone)");
        // Once the other popup is closed, the prize appears and its 100 XP is paid into
        // CurrentLevelXP.
        Assert.Equal("100 XP", Label("Quest Complete(Clone)"));
        Assert.Equal("QuestComplete", Sound.gamePlayEffectsSource.Playing.name);
        Assert.Contains("GamePlay:QuestCompleted 1", SingletonForScripts<GAManager>.Instance.Events);
        Assert.Equal(100, UserPrefs.CurrentLevelXP);
    }

    [Fact]
    public void QuestPanelsShowTheFrontQuestsAndRefresh()
    {
        Assert.Equal("Find a den to rest in", Label("DenStats/Mission1/Discription"));
        Assert.Equal("100 XP", Label("DenStats/Mission2/Data/Prize"));
        Assert.Equal("1", Label("DenStats/Mission3/Data/Number"));

        Quests.KillQuestCheck("Zebra");
        // Right after the kill the label reads "2". After the panel is disabled and enabled again
        // it reads "1", so enabling the panel recomputes the label.
        Assert.Equal("2", Label("DenStats/Mission2/Data/Number"));
        GameObject panels = Find("DenStats");
        panels.SetActive(false);
        panels.SetActive(true);
        Assert.Equal("1", Label("DenStats/Mission2/Data/Number"));

        // Finishing the Den task moves the next task, Water, into the first panel together with
        // its 40 XP prize.
        Quests.TaskQuestCheck("Den");
        Assert.Equal("Drink Water at the lake", Label("DenStats/Mission1/Discription"));
        Assert.Equal("40 XP", Label("DenStats/Mission1/Data/Prize"));
    }

    [Fact]
    public void SoundSettingsAreSavedAndAppliedAtStartAndToNewSources()
    {
        Sound.MuteSound();
        Sound.MuteMusic();
        Restart();
        // Both mute settings survive the restart and are applied at start to the run and
        // background sources.
        Assert.True(Sound.RunAudioSource.mute);
        Assert.True(Sound.BackgroundSoundSource.mute);
        // Scene sources outside the manager keep their state until GetAllOtherSoundEffect applies
        // the setting to them.
        Assert.False(Get<AudioSource>("Water").mute);
        Sound.GetAllOtherSoundEffect();
        Assert.True(Get<AudioSource>("Water").mute);

        Sound.UnMuteSound();
        Sound.UnMuteMusic();
        Assert.False(Sound.gamePlayEffectsSource.mute);
        Assert.False(Sound.BackgroundSoundSource.mute);
        // After unmuting, the saved isSound key reads 0.
        Assert.Equal(0, PlayerPrefs.GetInt("isSound"));
    }

    [Fact]
    public void EachSoundPlaysItsClipAndANewOneIsDroppedWhileItsSourcePlays()
    {
        Assert.Equal("menuBGSound", Sound.BackgroundSoundSource.Playing.name);
        Sound.ButtonPressSound();
        // The Stag sound is requested while ButtonPress is still playing on the same source, so it
        // is dropped and ButtonPress stays.
        Sound.playAnimalSound("Stag");
        Assert.Equal("ButtonPress", Sound.gamePlayEffectsSource.Playing.name);
        Engine.Wait(1);
        Get<Charactor>("Lion").PlaySound();
        Assert.Equal("LionRoar", Sound.gamePlayEffectsSource.Playing.name);
        // Run uses its own source, so it plays "trot" even though the effects source is busy.
        Sound.playAnimalSound("Run");
        Assert.Equal("trot", Sound.RunAudioSource.Playing.name);
        Engine.Wait(1);
        Sound.playGameEffectSound("QuestComplete");
        Assert.Equal("QuestComplete", Sound.gamePlayEffectsSource.Playing.name);
    }

    [Fact]
    public void FightingAnAnimalUntilItDiesAndRespawns()
    {
        Charactor zebra = Get<Charactor>("Zebra");
        // Zebra health starts at 40: a hit of 30 leaves 10, and the bar shows 10 / 40 = 0.25. Each
        // hit pays between 3 and 6 XP.
        zebra.gethit(30);
        Assert.Equal(10, zebra.getHealth());
        Assert.Equal(0.25f, Get<Image>("EnemyHealthBar(Clone)/Health").fillAmount);
        Assert.InRange(UserPrefs.CurrentLevelXP, 3, 6);
        // The wait gets past the one-second gate on normal hits.
        Engine.Wait(1);
        zebra.gethit(30);
        // A hit larger than the remaining health uses up the health pack and restores health to 40
        // instead of killing.
        Assert.Equal(0, zebra.getHealthPack());
        Assert.Equal(40, zebra.getHealth());
        Engine.Wait(1);
        zebra.gethit(50);
        Assert.Equal("Dead", zebra.tag);
        // Three hits of 3 to 6 XP each give 9 to 18 XP, plus the kill bonus.
        Assert.InRange(UserPrefs.CurrentLevelXP, 9 + Constants.XpKillAnimal, 18 + Constants.XpKillAnimal);
        Assert.Equal(1, Quests.KillObjects[0].killNumberOfObject);
        Assert.NotNull(Find("Zebra/bloodSpread(Clone)"));
        Engine.Wait(4);
        // Four seconds after death a Zebra clone respawns inside the x ±20 and z ±40 area.
        Vector3 position = Find("Zebra(Clone)").transform.position;
        Assert.InRange(position.x, -20, 20);
        Assert.InRange(position.z, -40, 40);
    }

    [Fact]
    public void AnAnimalAttacksThePlayerAndHealsOverTime()
    {
        Charactor zebra = Get<Charactor>("Zebra");
        zebra.Attack();
        // An attack takes 10 from the player's starting health of 100 and plays the zebra's own
        // clip.
        Assert.Equal(90, Get<Controller>("Player").Health);
        Assert.Equal("Zebra", Sound.gamePlayEffectsSource.Playing.name);
        zebra.gethit(30);
        Engine.Wait(4.1f);
        // Health rises from 10 to 10.02 over 4.1 seconds, compared to 3 decimal places.
        Assert.Equal(10.02, zebra.getHealth(), 3);
    }

    [Fact]
    public void AnimalAiIsSetUpAndWaterSinksAndSlowsIt()
    {
        GameObject zebra = Find("Zebra");
        BehaviorTree tree = zebra.GetComponent<BehaviorTree>();
        Assert.Same(Find("Player"), tree.GetVariable("PlayerTarget").GetValue());
        Assert.Same(Find("Player"), Get<BehaviorTree>("Lion").GetVariable("PlayerTarget").GetValue());
        Assert.Equal(3, ((List<GameObject>)tree.GetVariable("WalkArea").GetValue()).Count);
        // This relies on the order of FindObjectsOfType: the second tree found follows the zebra
        // as its leader.
        Assert.Same(zebra, Object.FindObjectsOfType<BehaviorTree>()[1].GetVariable("Leader").GetValue());
        // The tree and the NavMeshAgent both start disabled.
        Assert.False(tree.enabled);
        Assert.False(zebra.GetComponent<NavMeshAgent>().enabled);

        // The trigger messages are sent directly. Entering water lowers the agent's base offset
        // and halves the Speed variable from 6 to 3, and leaving restores both.
        zebra.SendMessage("OnTriggerEnter", Get<Collider>("Water"));
        Assert.Equal(-0.5f, zebra.GetComponent<NavMeshAgent>().baseOffset);
        Assert.Equal(3f, tree.GetVariable("Speed").GetValue());
        zebra.SendMessage("OnTriggerExit", Get<Collider>("Water"));
        Assert.Equal(-0.03f, zebra.GetComponent<NavMeshAgent>().baseOffset);
        Assert.Equal(6f, tree.GetVariable("Speed").GetValue());
    }

    [Fact]
    public void EatingACorpseCountsTheEatQuestAndRemovesTheBody()
    {
        Charactor zebra = Get<Charactor>("Zebra");
        zebra.QuickDeath();
        SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Eat");
        // The first bite leaves the corpse tagged Dead with the Eat button still shown; the second
        // bite consumes it.
        zebra.EatObject();
        Assert.Equal("Dead", zebra.tag);
        Assert.True(Find("HUD/Eat").activeSelf);
        zebra.EatObject();
        Assert.Equal("Untagged", zebra.tag);
        Assert.False(Find("HUD/Eat").activeSelf);
        Assert.Equal("Eat 2 more zebras", Quests.EatObj[0].Detail);
        Assert.Equal(2, UserPrefs.Gems);
        Engine.Wait(2);
        // Unity's overloaded == reports the destroyed object as null two seconds later.
        Assert.True(zebra == null);
    }

    [Fact]
    public void ADefeatedLionOrLionessJoinsTheClanAsANamedPartner()
    {
        Charactor lion = Get<Charactor>("Lion");
        // Fifteen more lions of one name, more than the 14 keys they were once given.
        GameObject[] namesakes = Enumerable.Range(0, 15).Select(i => (GameObject)Object.Instantiate(lion.gameObject)).ToArray();
        lion.JoinClan();
        Get<Charactor>("Lioness").JoinClan();
        Controller[] Partners() => Object.FindObjectsOfType<Controller>().Where(c => Constants.Lion_Names.Contains(c.Name)).ToArray();
        Controller[] partners = Partners();
        // The lioness is found before the lion. The defeated lion is replaced by a new partner
        // object, so the original reference reads as destroyed.
        Assert.Equal(new[] { false, true }, partners.Select(p => p.isFemale));
        foreach (Controller partner in partners)
        {
            Assert.Equal(partner.Name, partner.name);
            Assert.Equal(partner.Name, PlayerPrefs.GetString(partner.DataKey));
        }
        Assert.Equal("Player", PlayerPrefs.GetString("Player"));
        Assert.True(lion == null);
        foreach (GameObject namesake in namesakes)
        {
            namesake.GetComponent<Charactor>().JoinClan();
        }
        partners = Partners();
        // Two first partners plus fifteen namesakes give 17 partners, and each has its own DataKey
        // with its Name saved under it.
        Assert.Equal(17, partners.Select(p => p.DataKey).Distinct().Count());
        Assert.All(partners, p => Assert.Equal(p.Name, PlayerPrefs.GetString(p.DataKey)));
    }

    [Fact]
    public void LevelGemsSettingsQuestsAndFlagsSurviveARestart()
    {
        // GivePoints leaves level 1 with 1000 XP and 3 gems. After MuteMusic, the isMusic flag
        // reloads as true, and the finished Den task stays removed.
        Level.GivePoints();
        Sound.MuteMusic();
        Quests.TaskQuestCheck("Den");
        Level.ActiveCubAsPartner();
        Restart();
        Assert.Equal(1, UserPrefs.CurrentLevel);
        Assert.Equal(1000, UserPrefs.CurrentLevelXP);
        Assert.Equal(3, UserPrefs.Gems);
        Assert.True(UserPrefs.isMusic);
        Assert.True(UserPrefs.isGrownCubUp);
        Assert.DoesNotContain(Quests.TaskObj, t => t.Name == "Den");
    }
}
