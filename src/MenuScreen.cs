using UnityEngine;

/// <summary>
/// A full screen of the UI; one is shown at a time.
/// </summary>
public class MenuScreen : MonoBehaviour
{
    static MenuScreen shown;

    /// <summary>
    /// Screens start hidden; the one already shown stays.
    /// </summary>
    public virtual void Awake()
    {
        if (shown != this)
        {
            gameObject.SetActive(false);
        }
    }

    public virtual void Start()
    {
    }

    /// <summary>
    /// Shows this screen and hides the one shown before.
    /// </summary>
    public virtual void Open(bool useAnimation = true, bool setPreviousMenu = true)
    {
        if (shown && shown != this)
        {
            shown.Close(useAnimation);
        }

        shown = this;
        gameObject.SetActive(true);
    }

    public void Close(bool useAnimation)
    {
        if (shown == this)
        {
            shown = null;
        }

        gameObject.SetActive(false);
    }
}
