/*
 * Draws connector sprites between adjacent hexes that carry the same number, both on the board and
 * on the preview group waiting to be placed. MakeConnections rebuilds all board links from the hex
 * grid, and RemoveConnection deletes every link that touches a given hex. The preview methods wait
 * until the group's hexes have numbers, then link hex 0 to any matching hex. Each link is a prefab
 * chosen by number, placed at the midpoint of its hexes, rotated to their direction and tagged
 * with both hexes' instance IDs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ConnectionManager : MonoBehaviour
{
	/// <summary>
	/// Indexed by HexNumber minus one, so number 1 uses the first prefab. The list needs an entry
	/// for every hex number that can appear.
	/// </summary>
	public List<GameObject> connectionsPref = new List<GameObject>();
	/// <summary>
	/// Every link made by CreateConnection, preview links included, is tracked here so
	/// ClearConnections can destroy it.
	/// </summary>
	private List<GameObject> connections = new List<GameObject>();

	public HexGridManager hexGridManager;

	private void ClearConnections()
	{
		for(int i = 0; i < connections.Count; i++)
		{
			Destroy(connections[i]);
		}

		connections.Clear();
	}

	public void RemoveConnection(int instanceId)
	{
		int length = connections.Count;
		bool isRemoved = false;

		// Each pass removes the first matching link, then breaks so it never indexes past the
		// shortened list. Recursion repeats until a pass finds nothing, so a hex with three links
		// takes four passes.
		for(int i = 0; i < length; i++)
		{
			if(connections[i] != null)
			{
				if(instanceId == connections[i].GetComponent<ConnectionController>().numberInstanceId1 || instanceId == connections[i].GetComponent<ConnectionController>().numberInstanceId2)
				{
					Destroy(connections[i]);
					connections.RemoveAt(i);
					isRemoved = true;
					break;
				}
			}
		}

		if(isRemoved)
		{
			RemoveConnection(instanceId);
		}
	}
    
    public void RemoveNextHexGroupConnection(GameObject nextHexGroup)
    {
        // Destroys every link of the preview group: the children after its first two.
        for(int i = 2; i < nextHexGroup.transform.childCount; i++)
        {
            Destroy(nextHexGroup.transform.GetChild(i).gameObject);
        }
    }

    public void MakeNextHexGroupConnection(GameObject nextHexGroup)
    {
        Hex hex0, hex1, hex2, hex3;
        // The group shape is identified by the clone name Unity gives an instantiated prefab. Any
        // other name makes no links.
        if (nextHexGroup.name == "HexGroup4(Clone)")
        {
            hex0 = nextHexGroup.GetComponent<HexGroup>().hexs.transform.GetChild(0).GetComponent<Hex>();
            hex1 = nextHexGroup.GetComponent<HexGroup>().hexs.transform.GetChild(1).GetComponent<Hex>();
            hex2 = nextHexGroup.GetComponent<HexGroup>().hexs.transform.GetChild(2).GetComponent<Hex>();
            hex3 = nextHexGroup.GetComponent<HexGroup>().hexs.transform.GetChild(3).GetComponent<Hex>();
            StartCoroutine(this.CreateHexGroup4Connection(hex0, hex1, hex2, hex3));
        }
        if (nextHexGroup.name == "HexGroup3(Clone)")
        {
            hex0 = nextHexGroup.GetComponent<HexGroup>().hexs.transform.GetChild(0).GetComponent<Hex>();
            hex1 = nextHexGroup.GetComponent<HexGroup>().hexs.transform.GetChild(1).GetComponent<Hex>();
            hex2 = nextHexGroup.GetComponent<HexGroup>().hexs.transform.GetChild(2).GetComponent<Hex>();
            StartCoroutine(this.CreateHexGroup3Connection(hex0, hex1, hex2));
        }
    }

    IEnumerator CreateHexGroup4Connection(Hex hex0, Hex hex1, Hex hex2, Hex hex3)
    {
        if (hex0 == null || hex1 == null || hex2 == null || hex3 == null)
            yield return 0;

        Debug.Log("执行以下方法");
        // A hex number reads -1 until it is assigned. This loop polls every 0.01 s until all four
        // have numbers, then waits another 0.1 s before comparing.
        while(hex0.HexNumber == -1 || hex1.HexNumber == -1 || hex2.HexNumber == -1 || hex3.HexNumber == -1)
        {
            yield return new WaitForSeconds(0.01f);
        }

        yield return new WaitForSeconds(0.1f);
        // Only pairs that include hex 0 are checked. The angles 0, 60 and -60 point the sprite
        // toward hexes 1, 2 and 3, and sorting order 1 draws these in front of order-0 board
        // links.
        if (hex0.HexNumber == hex1.HexNumber)
        {
            CreateConnection(hex0, hex1, 0f, 1);
        }
        if (hex0.HexNumber == hex2.HexNumber)
        {
            CreateConnection(hex0, hex2, 60f, 1);
        }
        if (hex0.HexNumber == hex3.HexNumber)
        {
            CreateConnection(hex0, hex3, -60f, 1);
        }
    }

    IEnumerator CreateHexGroup3Connection(Hex hex0, Hex hex1, Hex hex2)
    {
        if (hex0 == null || hex1 == null || hex2 == null)
            yield return 0;

        while (hex0.HexNumber == -1 || hex1.HexNumber == -1 || hex2.HexNumber == -1)
        {
            yield return new WaitForSeconds(0.01f);
        }

        yield return new WaitForSeconds(0.1f);
        if (hex0.HexNumber == hex1.HexNumber)
        {
            CreateConnection(hex0, hex1, -60f, 1);
        }
        if (hex0.HexNumber == hex2.HexNumber)
        {
            CreateConnection(hex0, hex2, -60f, 1);
        }
    }

    public void MakeConnections()
	{
		ClearConnections();

		for(int i = 0; i < HexGridManager.column; i++)
		{
			int startRow = 0;

			// The grid uses doubled rows: even columns hold hexes on odd rows and odd columns hold
			// them on even rows. Stepping j by 2 moves to the next hex in a column.
			if(i % 2 == 0)
			{
				startRow = 1;
			}

			for(int j = startRow; j < HexGridManager.row; j += 2)
			{
				HexGridPos pos0 = new HexGridPos(i, j);

				if(pos0.IsValue(hexGridManager))
				{
					Hex hex0 = hexGridManager.hexGrid[i, j].GetComponent<Hex>();

                    // Each hex checks only the next hex in its column and the two hexes in the
                    // next column (rows j+1 and j-1). This visits every adjacent pair once, so no
                    // pair is linked twice.
                    HexGridPos pos1 = new HexGridPos(i, j + 2);
					if(pos1.IsValue(hexGridManager))
					{
						Hex hex1 = hexGridManager.hexGrid[pos1.x, pos1.y].GetComponent<Hex>();
						if(hex0.HexNumber == hex1.HexNumber)
						{
							CreateConnection(hex0, hex1, 0f);
						}
					}
					
					HexGridPos pos2 = new HexGridPos(i + 1, j + 1);
					if(pos2.IsValue(hexGridManager))
					{
						Hex hex2 = hexGridManager.hexGrid[pos2.x, pos2.y].GetComponent<Hex>();
						if(hex0.HexNumber == hex2.HexNumber)
						{
							CreateConnection(hex0, hex2, -60f);
						}
	
					}

					HexGridPos pos3 = new HexGridPos(i + 1, j - 1);
					if(pos3.IsValue(hexGridManager))
					{
						Hex hex3 = hexGridManager.hexGrid[pos3.x, pos3.y].GetComponent<Hex>();
						if(hex0.HexNumber == hex3.HexNumber)
						{
							CreateConnection(hex0, hex3, 60f);
						}
					}
				}
			}

		}
	}

    void CreateConnection(Hex hex1, Hex hex2, float eulerAnglesZ, int sortingOrder = 0)
	{
		if(hex1 == null || hex2 == null)
		{
			return;
		}

		GameObject connectionPref = connectionsPref[hex1.HexNumber - 1];

		// Spawns at the midpoint of the two hexes; for example, hexes at (0,0) and (1,2) give
		// (0.5,1). The prefab rotation passed here is replaced straight away by the given z angle.
		GameObject connection = Instantiate(connectionPref, new Vector2(0.5f* (hex1.transform.position.x + hex2.transform.position.x), 0.5f * (hex1.transform.position.y + hex2.transform.position.y)), connectionsPref[hex1.HexNumber - 1].transform.rotation);
		connection.transform.eulerAngles = new Vector3(0, 0, eulerAnglesZ);
		// Parented to the hex's grandparent, so the link sits beside the hex container rather than
		// inside it.
		connection.transform.SetParent(hex1.transform.parent.parent);
		connection.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder;
		
		connections.Add(connection);
		// RemoveConnection matches a hex against these two IDs.
		connection.GetComponent<ConnectionController>().numberInstanceId1 = hex1.gameObject.GetInstanceID();
		connection.GetComponent<ConnectionController>().numberInstanceId2 = hex2.gameObject.GetInstanceID();
	}

}
