using UnityEngine;

/// <summary>
/// A car of the lucky wheel: drives along its lane until it parks.
/// </summary>
public class UIVehicle : MonoBehaviour
{
    public VehicleSkin skin;
    public float rotation;
    public float speed;

    bool parked;

    public void GenerateSkin(VehicleSkin skin)
    {
        this.skin = skin;
        Instantiate(skin.model, transform);
        GameLogic.SetLayerRecursively(gameObject, 5);
    }

    public void Park()
    {
        parked = true;
    }

    /// <summary>
    /// Rotation 0 drives up, 180 down; in unscaled time, so the wheel runs while the game is
    /// paused.
    /// </summary>
    void Update()
    {
        if (parked)
        {
            return;
        }

        float angle = rotation * Mathf.Deg2Rad;
        Vector3 direction = new Vector3(-Mathf.Sin(angle), Mathf.Cos(angle));
        transform.localPosition += direction * (speed * The.luckyWheel.carSpeedMult * Time.unscaledDeltaTime);
    }
}
