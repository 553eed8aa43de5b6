using UnityEngine;
using UnityEngine.UI;

public class PopUp : MonoBehaviour
{
    public Text ValueText;
    private int value;

    // The prize that the popup shows.
    public int Value
    {
        get { return value; }
        set
        {
            this.value = value;
            ValueText.text = value + " XP";
        }
    }

    public void OnButtonPress(string button)
    {
        if (button == "BackButton")
        {
            Destroy(gameObject);
        }
    }
}
