/*
 * Reports true unless Unity finds the network not reachable at all.
 */
using UnityEngine;

public class InternetChecker
{
    public static bool Status()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
}
