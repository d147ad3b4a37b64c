/// <summary>
/// Numbered from 0 by order, so count is 9, one past star.
/// </summary>
public enum ePickupType {
    coin,
    football,
    jumpShoes,
    magnet,
    invulnerability,
    doubleStars,
    letter,
    none,
    star,
    count
}
