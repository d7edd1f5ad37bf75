/// <summary>
/// A menu with no behaviour of its own beyond the Menu base class.
/// </summary>
public class ConfirmExitMenu : Menu {}
