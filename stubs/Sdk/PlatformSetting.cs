// Stand-in for the publishing platform's settings SDK (not on this machine): "more games" would open
// the store page; here it prints.
using UnityEngine;

public class PlatformSetting : SingletonBase<PlatformSetting>
{
    public void MoreGame()
    {
        Debug.Log("[Platform] more games");
    }
}
