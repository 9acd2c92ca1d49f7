using UnityEngine;

/// <summary>
/// One car of the game: its model, length, rarity, home location and earnings.
/// </summary>
public class VehicleSkin : ScriptableObject
{
    public string carName;
    public GameObject model;
    public float vehicleLength = 2;
    public int carsOwned = 1;
    public CarRarity rarity;
    public Location homeLocation;
    public float parkingBonus = 10;

    public CarRarity GetCarRarity()
    {
        return rarity;
    }

    /// <summary>
    /// Earnings at a level; -1 takes the owned count.
    /// </summary>
    public int GetParkingBonus(int level = -1)
    {
        return Var.GetParkingBonus(parkingBonus, level == -1 ? carsOwned : level);
    }

    /// <summary>
    /// What one more copy adds to the earnings.
    /// </summary>
    public int GetParkingBonusIncrease()
    {
        return GetParkingBonus(carsOwned + 1) - GetParkingBonus();
    }
}
