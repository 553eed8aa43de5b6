using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The enemy health bar: the fill shows the live health, the text the health packs left.
/// </summary>
public class HealthSystem : MonoBehaviour
{
    public void SetReferanceHealth(float TotalHealth, float CurrentHealth, int TotalPack, int CurrentPack)
    {
        GetComponent<Image>().fillAmount = CurrentHealth / TotalHealth;
        GetComponentInChildren<Text>().text = CurrentPack + "/" + TotalPack;
    }
}
