/*
 * Four obstacle kinds, numbered 0 to 3 in declaration order.
 */
using UnityEngine;

public enum eObstacleType {
	Block,
	Player,
	Ramp,
	Breakable
}
