public enum previewPlayerState{
	Front,
	Back,
	count
}
