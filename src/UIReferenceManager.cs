using UnityEngine;

public class UIReferenceManager : SingletonForScripts<UIReferenceManager>
{
    // The HUD buttons, shown and hidden by their object names.
    public GameObject[] Buttons;

    public void ShowButton(string name)
    {
        SetButton(name, true);
    }

    public void HideButton(string name)
    {
        SetButton(name, false);
    }

    private void SetButton(string name, bool active)
    {
        foreach (GameObject button in Buttons)
        {
            if (button.name == name)
            {
                button.SetActive(active);
            }
        }
    }
}
