/// <summary>
/// NONE is -1, so Front is 0, Back is 1 and count is 2.
/// </summary>
public enum previewPlayerState{
	NONE = -1,
	Front,
	Back,
	count
}
