/*
 * Shows this object only when the map's final-level unlock state matches ShowWhenUnlock.
 */
using UnityEngine;

public class KeyShower : MonoBehaviour {

	public bool ShowWhenUnlock;

	public int MapIndex;

	void Start () {

		gameObject.SetActive (ShowWhenUnlock ? Map.GetMap(MapIndex).IsUnlockedFinalLevel : !Map.GetMap(MapIndex).IsUnlockedFinalLevel);

	}
}
