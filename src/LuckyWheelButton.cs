using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the stars gathered toward a spin of the lucky wheel; it can be pressed once there are
/// enough.
/// </summary>
public class LuckyWheelButton : MonoBehaviour
{
    public Text starsText;

    /// <summary>
    /// With starAdded, a star has just arrived and the button pops.
    /// </summary>
    public void Refresh(bool starAdded)
    {
        starsText.text = Var.stars + "/" + Var.luckyWheelStarsNeeded;
        GetComponent<Button>().interactable = Var.stars >= Var.luckyWheelStarsNeeded;

        if (starAdded)
        {
            GetComponent<Animator>().SetTrigger("pop");
        }
    }

    public Transform GetStarTarget()
    {
        return starsText.transform;
    }
}
