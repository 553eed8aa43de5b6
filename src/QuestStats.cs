/*
 * Fills three mission panels with the first open task, kill quest and eat quest from QuestManager,
 * showing each one's description, XP prize and remaining count. It redraws on Start, on every
 * enable, and when QuestManager calls UpdateTast after a quest completes.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestStats : MonoBehaviour
{
    public GameObject Mission1;
    public GameObject Mission2;
    public GameObject Mission3;
    void Start()
    {
        UpdateTast();
    }

    /// <summary>
    /// On first activation OnEnable runs before Start, so the first showing draws twice.
    /// </summary>
    private void OnEnable()
    {
        UpdateTast();
    }

    public void UpdateTast()
    {
        // An empty list leaves its panel showing what it held before. Children are found by the
        // names Discription, Data/Prize and Data/Number, so the prefab must keep those names.
        if (SingletonForScripts<QuestManager>.Instance.TaskObj.Count > 0)
        {

            Mission1.transform.FindChild("Discription").GetComponent<Text>().text = SingletonForScripts<QuestManager>.Instance.TaskObj[0].Detail;
            Mission1.transform.FindChild("Data").FindChild("Prize").GetComponent<Text>().text = SingletonForScripts<QuestManager>.Instance.TaskObj[0].Prize.ToString() + " XP";
            Mission1.transform.FindChild("Data").FindChild("Number").GetComponent<Text>().text = SingletonForScripts<QuestManager>.Instance.TaskObj[0].Number.ToString();
        }


        if (SingletonForScripts<QuestManager>.Instance.KillObjects.Count > 0)
        {
            Mission2.transform.FindChild("Discription").GetComponent<Text>().text = SingletonForScripts<QuestManager>.Instance.KillObjects[0].Detail;
            Mission2.transform.FindChild("Data").FindChild("Prize").GetComponent<Text>().text = SingletonForScripts<QuestManager>.Instance.KillObjects[0].Prize.ToString() + " XP";
            Mission2.transform.FindChild("Data").FindChild("Number").GetComponent<Text>().text = SingletonForScripts<QuestManager>.Instance.KillObjects[0].killNumberOfObject.ToString();
        }
        if (SingletonForScripts<QuestManager>.Instance.EatObj.Count > 0)
        {
            Mission3.transform.FindChild("Discription").GetComponent<Text>().text = SingletonForScripts<QuestManager>.Instance.EatObj[0].Detail;
            Mission3.transform.FindChild("Data").FindChild("Prize").GetComponent<Text>().text = SingletonForScripts<QuestManager>.Instance.EatObj[0].Prize.ToString() + " XP";
            Mission3.transform.FindChild("Data").FindChild("Number").GetComponent<Text>().text = SingletonForScripts<QuestManager>.Instance.EatObj[0].EatNumber.ToString();
        }
    }
}
