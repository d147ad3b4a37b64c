/// <summary>
/// Two obstacle clip values: EnemyDiveLeft is 0 and EnemyDiveRight is 1.
/// </summary>
public enum eObstacleClips {
	EnemyDiveLeft,
	EnemyDiveRight
}
