using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public void ExitMenu()
    {
        gameObject.SetActive(false);
    }
}
