/// <summary>
/// What the warning popup tells; WarningPanel.Setup picks its text and icon from it.
/// </summary>
public enum WarningTypes
{
    NoInternet,
    RestoredSuccess
}
