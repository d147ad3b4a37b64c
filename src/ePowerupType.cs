public enum ePowerupType {
    football,
    jumpShoes,
    magnet,
    invulnerability,
    doubleStars,
    headStart,
    stiffArm,
    count
}
