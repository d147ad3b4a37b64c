/// <summary>
/// Four skin tones in order, and the trailing count member equals 4, the number of tones.
/// </summary>
public enum SkinColor {
	Light,
	Medium,
	MediumDark,
	Dark,
	count
}
