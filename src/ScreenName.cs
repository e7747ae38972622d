/// <summary>
/// The screens of UserInterface, one active at a time.
/// </summary>
public enum ScreenName {Titlescreen, Garage, Game}
