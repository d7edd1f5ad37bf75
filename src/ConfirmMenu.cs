/// <summary>
/// Adds nothing to Menu; everything it does comes from the base class.
/// </summary>
public class ConfirmMenu : Menu {}
