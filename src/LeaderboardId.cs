using System;

/// <summary>
/// Holds per-platform leaderboard ids.
/// </summary>
public struct LeaderboardId
{
    private string mIosId;
    private string mAndroidId;
    
    LeaderboardId(string iosId, string androidId)
    {
        mIosId = iosId;
        mAndroidId = androidId;
    }

    public static LeaderboardId NewCommonId(String id)
    {
        return new LeaderboardId(id, id);
    }

    public static LeaderboardId NewPerPlatformId(String iosId, String androidId)
    {
        return new LeaderboardId(iosId, androidId);
    }

    /// <summary>
    /// Obtains platform-specific id for this leaderboard config.  The
    /// implementation is expected to be specific to only one supported platform.
    /// </summary>
    /// <returns>The identifier.</returns>
    public String GetId()
    {
#if UNITY_IPHONE
        return mIosId;
#else
        return mAndroidId;
#endif
    }
}
