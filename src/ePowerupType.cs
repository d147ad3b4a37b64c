/// <summary>
/// burger sits at -1, so football starts at 0 and count is 7.
/// </summary>
public enum ePowerupType {
    burger = -1,
    football,
    jumpShoes,
    magnet,
    invulnerability,
    doubleStars,
    headStart,
    stiffArm,
    count
}
