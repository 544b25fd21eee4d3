using System;

/// <summary>
/// Build switches. This is the red-packet edition, so every feature is on.
/// </summary>
public class BuildSetting : SingletonBase<BuildSetting>
{
    public bool showRedGift = true;
    public bool showMoreGame = true;
    public bool showCompanyInfo = true;

    public event Action<bool> IsShowCopyrightEvent;
}
