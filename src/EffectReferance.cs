using UnityEngine;

public class EffectReferance : SingletonForScripts<EffectReferance>
{
    public GameObject NightVision;

    public void SwitchOffNightVision()
    {
        NightVision.SetActive(false);
    }
}
