using UnityEngine;
using UnityEngine.UI;

public class FillBar : MonoBehaviour
{
    public Image fill;

    /// <summary>
    /// Values past 1 show a full bar.
    /// </summary>
    public void SetValue(float value)
    {
        fill.fillAmount = Mathf.Clamp01(value);
    }
}
