/*
 * Builds one hidden shadow object per child of hexs; PlaceShadows then shows a shadow for each
 * hexGroup child in the grid column nearest to it, at the first free row going down.
 */
using UnityEngine;

public class ShadowsController : MonoBehaviour {
	public HexGroup hexGroup;
	public GameObject hexs;

	private GameObject[] hexShadows;

	private HexGridManager hexGridManager;

	void Awake () {
		hexGridManager = GameObject.Find ("HexGridManager").GetComponent<HexGridManager>();
	}

	void Start () {
		CreateHexShadows();
	}
	
	public void CreateHexShadows() {
		hexShadows = new GameObject[hexs.transform.childCount];
		for(int i=0; i<hexs.transform.childCount; i++) {
			// Prefabs are indexed by HexNumber - 1, so HexNumber 1 takes hexShadowPrefabs[0]; this
			// needs hexGridManager, which Awake sets before Start runs.
			GameObject hexShadow = Instantiate(hexGridManager.hexShadowPrefabs[hexs.transform.GetChild(i).GetComponent<Hex>().HexNumber-1]);
			hexShadow.transform.SetParent(transform);
			hexShadow.transform.localScale = Hex.hexScale;
			hexShadow.SetActive(false);
			hexShadows[i]  = hexShadow;
		}
	}
	public void DisableShadows(){
		for(int i=0; i<hexShadows.Length; i++) {
			hexShadows[i].SetActive(false);
		}
    }

	void DestroyShadows() {
		for(int i=0; i<hexShadows.Length; i++) {
			Destroy(hexShadows[i]);
		}
	}

	GameObject FindNotPlacedHexShadow(int hexNumber) {
        for(int i=0; i<hexShadows.Length; i++) {
			if(hexShadows[i].GetComponent<HexShadow>().hexNumber == hexNumber &&
				hexShadows[i].GetComponent<HexShadow>().IsPlaced == false) {
				return hexShadows[i];
			}
		}
		return null;
	}

	void ResetPlaced() {
		for(int i=0; i<hexShadows.Length; i++) {
			hexShadows[i].GetComponent<HexShadow>().IsPlaced = false;
		}
	}

	public void PlaceShadows() {
		for(int i=0; i<hexGroup.orderedChildren.Count; i++) {
			// IsPlaced lets two hexes with the same number take different shadows; ResetPlaced
			// clears it after the loop so the next call can reuse them all.
			GameObject hexShadow = FindNotPlacedHexShadow(hexGroup.orderedChildren[i].GetComponent<Hex>().HexNumber);
			hexShadow.GetComponent<HexShadow>().IsPlaced = true;
			hexShadow.SetActive(true);

			int column = hexGroup.GetNearestHexGridPosition(hexGroup.orderedChildren[i].position).x;
			int row = hexGridManager.GetStartRowByColumn(column);
			// Start row 10 with rows 10 and 8 filled ends at row 6, placed at y = 6 * yStepHalf.
			while(row >= 0 && hexGridManager.hexGrid[column, row] != null) {
				row -= 2;
			}

			hexShadow.transform.position = new Vector3(column * HexGridManager.xStep, row * HexGridManager.yStepHalf, 0);
			int offsetY = 0;
			// Each other shadow already placed in the same column (x within 0.1) moves this one
			// down another yStep.
			for(int j=0; j<hexShadows.Length; j++) {
				if(hexShadow != hexShadows[j] && hexShadows[j].GetComponent<HexShadow>().IsPlaced == true) {
					if(Mathf.Abs(hexShadow.transform.position.x - hexShadows[j].transform.position.x) < 0.1f) {
						offsetY++;
					}
				}
			}
			hexShadow.transform.position -= new Vector3(0, offsetY*HexGridManager.yStep, 0);
		}
		ResetPlaced();
	}
}
