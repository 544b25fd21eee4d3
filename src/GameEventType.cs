/// <summary>
/// 游戏事件类型
/// </summary>
public enum GameEventType
{
    /// <summary>
    /// Members have no explicit values, so they number from 0 in this order; inserting one
    /// renumbers those after it.
    /// </summary>
    PacketRain_Click,
    PacketRain_Finish,
    LevelPacket_Click,
    LevelPacket_Finish,
    StarterPacket,
    UI_Withdraw
}
