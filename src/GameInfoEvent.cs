/*
 * Passes game events to an Android Java singleton: the event type's enum name goes first and a
 * parameter string second. The Java class and its instance are fetched once, on the first send,
 * and kept in static fields that both overloads share. Any exception from the Java bridge is
 * caught and only its message is logged.
 */
using System.Text;
using UnityEngine;

public class GameInfoEvent
{
    /// <summary>
    /// Both overloads create these handles lazily and then reuse them; the object is the result of
    /// the class's static getInstance call.
    /// </summary>
    private static AndroidJavaClass ajc = null;
    private static AndroidJavaObject ajo = null;

    /// <summary>
    /// 发送游戏事件
    /// </summary>
    public static void SendGameEvent(GameEventType gameEventType)
    {
        StringBuilder stringBuilder = new StringBuilder();
        try
        {
            if (ajc == null)
            {
                ajc = new AndroidJavaClass("com.elvotro.UMEvent");
            }
            if (ajo == null)
            {
                ajo = ajc.CallStatic<AndroidJavaObject>("getInstance");
            }
            // The builder is never appended to, so this overload always sends an empty parameter
            // string.
            ajo.Call("gameEvent", gameEventType.ToString(), stringBuilder.ToString());
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }
    public static void SendGameEvent(GameEventType gameEventType, params string[] event_params)
    {
        StringBuilder stringBuilder = new StringBuilder();
        if (event_params != null && event_params.Length > 0)
        {
            // Even indexes write a key-dash-value pair from this element and the next one. Odd
            // indexes add a bar unless they are the last element. For example, ("a","1","b","2")
            // gives "a-1|b-2".
            for (int i = 0; i < event_params.Length; i++)
            {
                if (i % 2 == 0)
                {
                    stringBuilder.Append(event_params[i]).Append("-").Append(event_params[i + 1]);
                }
                else if (i != event_params.Length - 1)
                {
                    stringBuilder.Append("|");
                }
            }
        }
        else
        {
            stringBuilder.Append("");
        }
        try
        {
            if (ajc == null)
            {
                ajc = new AndroidJavaClass("com.elvotro.UMEvent");
            }
            if (ajo == null)
            {
                ajo = ajc.CallStatic<AndroidJavaObject>("getInstance");
            }
            ajo.Call("gameEvent", gameEventType.ToString(), stringBuilder.ToString());
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }

}
