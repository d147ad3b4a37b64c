using UnityEngine;

/// <summary>
/// Values are explicit; CityGlass, at 9, lies above count, which is 8.
/// </summary>
public enum eTileSet {
    All = 0,
    GameTile = 1,
    HalfTime = 2,
    OpenField = 3,
    Tutorial = 4,
    Tunnel = 5,
    ParkingLot = 6,
    TunnelB = 7,
    count=8,
    CityGlass = 9,
}
