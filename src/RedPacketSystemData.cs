/// <summary>
/// Loads the RedPacketSystemData table and looks up a row by key id, returning its Content text or
/// its Target as an int.
/// </summary>
public class RedPacketSystemData : ICSVData<RedPacketSystemData>
{
    public RedPacketSystemData()
    {
        InitData("RedPacketSystemData");
    }

    public string GetContentText(string keyId)
    {
        return GetProperty("Content", keyId);
    }

    public int GetTargetText(string keyId)
    {
        return GetPropertyToInt("Target", keyId);
    }
}
