using UnityEngine;

public static class Vibration
{
    public static bool isEnabled = true;

    /// <summary>
    /// Buzzes the device only while vibration is on.
    /// </summary>
    public static void Vibrate()
    {
        if (isEnabled)
        {
            Handheld.Vibrate();
        }
    }
}
