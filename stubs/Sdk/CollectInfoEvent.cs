// Stand-in for the analytics collector (its SDK is not on this machine): prints and records each event.
using System.Collections.Generic;
using UnityEngine;

public class CollectInfoEvent
{
    public enum EventType
    {
        PacketRain_Click,
        PacketRain_Finish,
        LevelPacket_Click,
        LevelPacket_Finish,
        StarterPacket,
        UI_Withdraw
    }

    public static List<string> Sent = new List<string>();

    public static void SendEvent(EventType eventType, string key, string value)
    {
        string line = eventType + " " + key + "-" + value;
        Sent.Add(line);
        Debug.Log("[Collect] " + line);
    }
}
