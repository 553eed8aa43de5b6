/*
 * Checks the edge cases and branches behind the job tests: which task records are written back to
 * the quest save, one level-up per gain, the one-second gate on normal hits, rewards from the
 * dead, the blood and rating settings, and the separation of music from effects.
 */
using UnityEngine;
using Xunit;

// The rules and branches that the jobs rest on.
public class RuleTests : SceneTest
{
    [Fact]
    public void QuestSavingWritesATaskBackOnlyForTheNamedKinds()
    {
        Quests.TaskQuestCheck("Mate");
        // After Mate is completed, each known task kind is written back, with Mate at a count of 0
        // and flagged True.
        foreach (string kept in new[] { "Den,1,Den", "Drink,1,Water", "Attack,3,PowerAttack", "Attack,2,ElectricAttack", "Find,1,FindCub", "Mate,0,Mate,True" })
        {
            Assert.Contains(kept, UserPrefs.QuestData);
        }

        // A Den-kind record named Swim loads as a second task. After the real Den is completed it
        // is neither saved nor kept in the list.
        UserPrefs.QuestData = "+Den,1,Swim,False,5,Swim across|Den,1,Den,False,5,Find a den|";
        UserPrefs.Save();
        Restart();
        Assert.Equal(2, Quests.TaskObj.Count);
        Quests.TaskQuestCheck("Den");
        Assert.DoesNotContain("Swim", UserPrefs.QuestData);
        Assert.Empty(Quests.TaskObj);
    }

    [Fact]
    public void AGainCrossingTwoCapsGivesOneLevelUp()
    {
        // A single gain of 1700 from level 0 passes both the first cap and level 1's cap of 1600,
        // yet it gives only one level and its 2 gems.
        Level.IncreaseInXp(1700);
        Assert.Equal(1, UserPrefs.CurrentLevel);
        Assert.Equal(2, UserPrefs.Gems);
    }

    [Fact]
    public void ANormalHitIsGatedForASecondAPowerHitIsNotAndTheDeadGiveNoSecondReward()
    {
        Charactor zebra = Get<Charactor>("Zebra");
        zebra.gethit(10);
        // The second normal hit falls inside the one-second gate, so health goes from 40 to 30
        // only; a power hit has no gate and takes it to 20.
        zebra.gethit(10);
        Assert.Equal(30, zebra.getHealth());
        zebra.getPowerhit(10);
        Assert.Equal(20, zebra.getHealth());

        // Twenty health against 40 damage uses up the health pack and refills to 40, and the next
        // 40 kills.
        zebra.getPowerhit(40);
        zebra.getPowerhit(40);
        Assert.Equal("Dead", zebra.tag);
        float xp = UserPrefs.CurrentLevelXP;
        zebra.getPowerhit(40);
        // Hitting the corpse pays less than the kill bonus and leaves the kill count at 1.
        Assert.True(UserPrefs.CurrentLevelXP - xp < Constants.XpKillAnimal);
        Assert.Equal(1, Quests.KillObjects[0].killNumberOfObject);
    }

    [Fact]
    public void ALionIsLeftToRecruitAndBloodFollowsTheQualitySetting()
    {
        SingletonForScripts<QualitySetting>.Instance.Blood = false;
        Charactor zebra = Get<Charactor>("Zebra");
        zebra.getPowerhit(40);
        zebra.getPowerhit(40);
        Assert.Equal("Dead", zebra.tag);
        Assert.Null(Find("Zebra/bloodSpread(Clone)"));

        Charactor lion = Get<Charactor>("Lion");
        // A lion beaten the same way is tagged JoinClan rather than Dead, and its Rigidbody stays
        // non-kinematic.
        lion.getPowerhit(80);
        lion.getPowerhit(80);
        Assert.Equal("JoinClan", lion.tag);
        Assert.False(lion.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void TheRateUsPopupShowsOnlyWhileUnrated()
    {
        UserPrefs.hasRated = true;
        Level.IncreaseInXp(500);
        Engine.Press(KeyCode.Escape);
        Engine.Wait(3);
        // With hasRated set, no popup follows the closed level-up popup even after three seconds.
        Assert.Null(GameObject.FindWithTag("PopUp"));
    }

    [Fact]
    public void TheEffectsSettingLeavesTheMusicSourceAlone()
    {
        Sound.MuteMusic();
        Sound.UnMuteSound();
        // Each effects call leaves the background source's mute state as the music call set it.
        Assert.True(Sound.BackgroundSoundSource.mute);
        Sound.UnMuteMusic();
        Sound.MuteSound();
        Assert.False(Sound.BackgroundSoundSource.mute);
        Assert.True(Sound.RunAudioSource.mute);
    }
}
