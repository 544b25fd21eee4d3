/*
 * Records the instance IDs of the two hex objects that one connection sprite joins.
 */
using UnityEngine;

public class ConnectionController : MonoBehaviour
{
	public int numberInstanceId1;
	public int numberInstanceId2;

}
