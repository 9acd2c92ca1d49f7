/// <summary>
/// Rarity tiers; the order matters, since GameLogic indexes rarityWeights by each value's ordinal.
/// </summary>
public enum CarRarity
{
    Common,
    Rare,
    Epic,
    Legendary
}
