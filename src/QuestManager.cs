/*
 * Holds the open quests in three lists, rebuilt from the single string in UserPrefs.QuestData and
 * written back to it whenever a quest completes. Game code reports kills, meals and other actions
 * by name through the three check methods. Each check lowers a matching quest's count. At zero it
 * marks the quest done, grants gems, reserializes so the finished quest drops out, refreshes any
 * QuestStats panel, and starts a coroutine that shows the Quest Complete pop-up and gives the
 * prize to LevelManager as XP. setQuest must run before the lists are read; LevelManager calls it
 * from its Start.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

public class QuestManager : SingletonForScripts<QuestManager>
{
    /// <summary>
    /// One parsed kill entry. Its fields hold the saved entry's count, target name, done flag,
    /// prize and description.
    /// </summary>
    [Serializable]
    public class KillSameTypeQuest
    {
        public string KillObjectName;
        public int killNumberOfObject;
        public bool isQuestCompleted;
        public int Prize;
        public string Detail;
    }
    [Serializable]
    public class EatType
    {
        public string EatName;
        public int EatNumber;
        public bool isQuestCompleted;
        public int Prize;
        public string Detail;
    }
    /// <summary>
    /// Shared by Den, Drink, Attack, Find and Mate entries, which all land in TaskObj. SaveString
    /// later tells them apart only by substrings of Name.
    /// </summary>
    [Serializable]
    public class Task
    {
        public string Name;
        public int Number;
        public bool isQuestCompleted;
        public int Prize;
        public string Detail;
    }

    public List<KillSameTypeQuest> KillObjects;
    public List<EatType> EatObj;
    public List<Task> TaskObj;
    bool QuestComplete;
    bool BigPrize;

    private LevelManager levelManager;
    private UnityEngine.Object Alldata;

    private void Start()
    {

        // GetQuestCompletePrize uses this to hand out XP. It is found by tag, so an object tagged
        // LevelManager must exist when this starts.
        levelManager = GameObject.FindWithTag("LevelManager").GetComponent<LevelManager>();


    }
    public void setQuest()
    {


        // When FirstTimeGameRun is false, the quests reset to the bundled Quest/Quest text asset.
        // Newlines are stripped so that line breaks in the asset do not end up inside fields.
        if (!UserPrefs.FirstTimeGameRun)
        {

            UserPrefs.QuestData = Resources.Load("Quest/Quest", typeof(TextAsset)).ToString().Replace("\n", string.Empty);

            UserPrefs.SaveQuest();
        }

        ReadString();
    }
    private void ReadString()
    {
        // Groups are split by '+', entries by '|' and fields by ','. The fields are type tag,
        // count, name, done flag, prize and description, so a description can hold no comma. For
        // example, kill,3,Zebra,False,100,Hunt zebras becomes a quest needing 3 Zebra kills, worth
        // 100 XP.
        string[] LevelSplit = UserPrefs.QuestData.Split('+');
        KillObjects = new List<KillSameTypeQuest>();
        EatObj = new List<EatType>();
        TaskObj = new List<Task>();

        foreach (string Quest in LevelSplit)
        {
            string[] Quests = Quest.Split('|');

            foreach (string qst in Quests)
            {
                string[] s = qst.Split(',');

                // Tags are matched with Contains, and case matters: kill is lowercase, while Den,
                // Eat and the others are capitalised. An empty piece, as left by a leading '+' or
                // a trailing '|', matches no tag and is skipped.
                if (s[0].Contains("kill"))
                {
                    KillSameTypeQuest quest = new KillSameTypeQuest();
                    quest.KillObjectName = s[2];
                    quest.killNumberOfObject = int.Parse(s[1]);
                    quest.isQuestCompleted = bool.Parse(s[3]);
                    quest.Prize = int.Parse(s[4]);
                    quest.Detail = s[5];
                    // Completed quests are dropped here, so after a save the next quest of each
                    // kind moves to index 0.
                    if (!quest.isQuestCompleted)
                    {
                        KillObjects.Add(quest);
                    }
                }
                if (s[0].Contains("Den"))
                {
                    Task quest = new Task();
                    quest.Name = s[2];
                    quest.Number = int.Parse(s[1]);
                    quest.isQuestCompleted = bool.Parse(s[3]);
                    quest.Prize = int.Parse(s[4]);
                    quest.Detail = s[5];
                    if (!quest.isQuestCompleted)
                    {
                        TaskObj.Add(quest);
                    }
                }

                if (s[0].Contains("Eat"))
                {
                    EatType quest = new EatType();
                    quest.EatName = s[2];
                    quest.EatNumber = int.Parse(s[1]);
                    quest.isQuestCompleted = bool.Parse(s[3]);
                    quest.Prize = int.Parse(s[4]);
                    quest.Detail = s[5];
                    if (!quest.isQuestCompleted)
                    {
                        EatObj.Add(quest);
                    }
                }
                if (s[0].Contains("Drink"))
                {
                    Task quest = new Task();
                    quest.Name = s[2];
                    quest.Number = int.Parse(s[1]);
                    quest.isQuestCompleted = bool.Parse(s[3]);
                    quest.Prize = int.Parse(s[4]);
                    quest.Detail = s[5];
                    if (!quest.isQuestCompleted)
                    {
                        TaskObj.Add(quest);
                    }
                }

                if (s[0].Contains("Attack"))
                {
                    Task quest = new Task();
                    quest.Name = s[2];
                    quest.Number = int.Parse(s[1]);
                    quest.isQuestCompleted = bool.Parse(s[3]);
                    quest.Prize = int.Parse(s[4]);
                    quest.Detail = s[5];
                    if (!quest.isQuestCompleted)
                    {
                        TaskObj.Add(quest);
                    }
                }
                if (s[0].Contains("Find"))
                {
                    Task quest = new Task();
                    quest.Name = s[2];
                    quest.Number = int.Parse(s[1]);
                    quest.isQuestCompleted = bool.Parse(s[3]);
                    quest.Prize = int.Parse(s[4]);
                    quest.Detail = s[5];
                    if (!quest.isQuestCompleted)
                    {
                        TaskObj.Add(quest);
                    }
                }
                if (s[0].Contains("Mate"))
                {
                    Task quest = new Task();
                    quest.Name = s[2];
                    quest.Number = int.Parse(s[1]);
                    quest.isQuestCompleted = bool.Parse(s[3]);
                    quest.Prize = int.Parse(s[4]);
                    quest.Detail = s[5];
                    if (!quest.isQuestCompleted)
                    {
                        TaskObj.Add(quest);
                    }
                }



            }
        }


    }

    private void SaveString()
    {
        // Rebuilds the string as seven groups in a fixed order: kill, Den, Eat, Drink, Attack,
        // Find, Mate. Each group starts with '+' and each entry ends with '|'; ReadString skips
        // the empty pieces this leaves.
        string Saving = string.Empty;
        Saving = Saving + '+';
        foreach (KillSameTypeQuest Kst in KillObjects)
        {
            // A bool concatenates as True or False, which bool.Parse reads back regardless of
            // case.
            Saving += "kill" + ',' + Kst.killNumberOfObject + ',' + Kst.KillObjectName + ',' + Kst.isQuestCompleted + ',' + Kst.Prize + ',' + Kst.Detail + '|';
        }
        Saving = Saving + '+';
        foreach (Task Kst in TaskObj)
        {
            // Tasks are filed by Name, not by the tag they were read with. A Name containing Water
            // is saved as Drink, and one containing ElectricAttack or PowerAttack is saved as
            // Attack. A task whose Name contains none of Den, Water, ElectricAttack, PowerAttack,
            // Find or Mate is not written.
            if (Kst.Name.Contains("Den"))
            {
                Saving += "Den" + ',' + Kst.Number + ',' + Kst.Name + ',' + Kst.isQuestCompleted + ',' + Kst.Prize + ',' + Kst.Detail + '|';
            }
        }
        Saving = Saving + '+';
        foreach (EatType Kst in EatObj)
        {
            Saving += "Eat" + ',' + Kst.EatNumber + ',' + Kst.EatName + ',' + Kst.isQuestCompleted + ',' + Kst.Prize + ',' + Kst.Detail + '|';
        }
        Saving = Saving + '+';
        foreach (Task Kst in TaskObj)
        {
            if (Kst.Name.Contains("Water"))
            {
                Saving += "Drink" + ',' + Kst.Number + ',' + Kst.Name + ',' + Kst.isQuestCompleted + ',' + Kst.Prize + ',' + Kst.Detail + '|';
            }
        }
        Saving = Saving + '+';
        foreach (Task Kst in TaskObj)
        {
            if (Kst.Name.Contains("ElectricAttack"))
            {
                Saving += "Attack" + ',' + Kst.Number + ',' + Kst.Name + ',' + Kst.isQuestCompleted + ',' + Kst.Prize + ',' + Kst.Detail + '|';
            }
            if (Kst.Name.Contains("PowerAttack"))
            {
                Saving += "Attack" + ',' + Kst.Number + ',' + Kst.Name + ',' + Kst.isQuestCompleted + ',' + Kst.Prize + ',' + Kst.Detail + '|';
            }
        }
        Saving = Saving + '+';
        foreach (Task Kst in TaskObj)
        {
            if (Kst.Name.Contains("Find"))
            {
                Saving += "Find" + ',' + Kst.Number + ',' + Kst.Name + ',' + Kst.isQuestCompleted + ',' + Kst.Prize + ',' + Kst.Detail + '|';
            }
        }
        Saving = Saving + '+';
        foreach (Task Kst in TaskObj)
        {
            if (Kst.Name.Contains("Mate"))
            {
                Saving += "Mate" + ',' + Kst.Number + ',' + Kst.Name + ',' + Kst.isQuestCompleted + ',' + Kst.Prize + ',' + Kst.Detail + '|';
            }
        }
        UserPrefs.QuestData = Saving;

        UserPrefs.Save();
        // Rereading drops the quest just marked complete and replaces all three lists with new
        // objects.
        ReadString();

        if (FindObjectOfType<QuestStats>())
        {
            FindObjectOfType<QuestStats>().UpdateTast();
        }
    }
    public void KillQuestCheck(string name)
    {
        foreach (KillSameTypeQuest QST in KillObjects)
        {


            // Only the head of the list advances, and only when its name contains the reported
            // one. With Zebra first, a Rabbit kill changes nothing even if a Rabbit quest follows.
            if (QST.KillObjectName.Contains(name) && KillObjects.IndexOf(QST) == 0)
            {

                QST.killNumberOfObject--;

                if (QST.killNumberOfObject <= 0)
                {

                    if (!QST.isQuestCompleted)
                    {
                        UserPrefs.Gems += 1;
                        QST.isQuestCompleted = true;
                        // SaveString replaces KillObjects while this loop runs. The foreach keeps
                        // walking the old list, and IndexOf on the new list finds none of its
                        // items, so no second quest advances in the same call.
                        SaveString();


                        StartCoroutine(GetQuestCompletePrize(QST.Prize));
                    }

                }

            }
        }

    }
    public void EatQuestCheck(string name)
    {
        foreach (EatType QST in EatObj)
        {
            // Follows the same head-only rule as kill quests, but a finished meal quest gives two
            // gems instead of one.
            if (QST.EatName.Contains(name) && EatObj.IndexOf(QST) == 0)
            {
                QST.EatNumber--;
                if (QST.EatNumber <= 0)
                {
                    if (!QST.isQuestCompleted)
                    {
                        UserPrefs.Gems += 2;
                        QST.isQuestCompleted = true;
                        SaveString();
                        StartCoroutine(GetQuestCompletePrize(QST.Prize));
                    }
                }
            }
        }
    }
    public void TaskQuestCheck(string name)
    {

        foreach (Task QST in TaskObj)
        {

            // Unlike the other checks, every matching task is decremented, not just the first.
            // With two Water tasks at 3 and 5, one call leaves 2 and 4.
            if (QST.Name.Contains(name))
            {
                QST.Number--;
                if (QST.Number <= 0)
                {

                    if (!QST.isQuestCompleted)
                    {
                        UserPrefs.Gems += 1;
                        QST.isQuestCompleted = true;
                        SaveString();
                        StartCoroutine(GetQuestCompletePrize(QST.Prize));
                        // Stops after the first completion, so later matching tasks are not
                        // decremented on that call.
                        break;
                    }
                }

            }
        }


    }

    IEnumerator GetQuestCompletePrize(int Prize)
    {
        // Waits while any PopUp-tagged object exists, polling once a second, then waits 2.5
        // seconds more before showing the reward.
        while (GameObject.FindWithTag("PopUp"))
        {
            yield return new WaitForSeconds(1.0f);
        }
        if (!GameObject.FindWithTag("PopUp"))
        {
            yield return new WaitForSeconds(2.5f);
            GameObject QuestComplete = Instantiate(Resources.Load("UI/Quest Complete"), Vector3.zero, Quaternion.identity) as GameObject;
            UserPrefs.QuestCompleted++;

            SingletonForScripts<SoundManager>.Instance.playGameEffectSound("QuestComplete");
            SingletonForScripts<GAManager>.Instance.LogDesignEvent("GamePlay:QuestCompleted " + UserPrefs.QuestCompleted);
            QuestComplete.GetComponent<PopUp>().Value = Prize;

            // Adding the prize can level the player up, which starts LevelManager's own pop-up
            // coroutines.
            levelManager.IncreaseInXp(Prize);
            yield return new WaitForSeconds(1.0f);
        }

        yield return null;

    }


}
