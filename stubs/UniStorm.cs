// Stand-in for UniStorm's mobile weather system: only the hour of the day, which the example sets.
using UnityEngine;

public class UniStormMobileWeatherSystem_C : MonoBehaviour
{
    public int Hour;
}
