/// <summary>
/// Declares a parameterless delegate type that returns nothing.
/// </summary>
public delegate void UpdateStatHandler();
