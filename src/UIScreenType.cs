/// <summary>
/// The screens of the game; Map is the screen shown while playing.
/// </summary>
public enum UIScreenType { First, MainMenu, Map }
