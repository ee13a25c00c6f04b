/*
 * Shows one of four maps and its indicator to match Map.CurrentMapIndex, and plays the DOTween
 * animation on the matching map button while pausing the others. Selecting a map switches the
 * current map and refreshes the display. The tween components are fetched in Start, so
 * UpdateCurrentMap relies on Start having run. An interstitial is requested each time the object
 * is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MapSelector : MonoBehaviour {

	public GameObject Map1;
	public GameObject Map2;
	public GameObject Map3;
	public GameObject Map4;

	public GameObject IndicatorMap1;
	public GameObject IndicatorMap2;
	public GameObject IndicatorMap3;
	public GameObject IndicatorMap4;


	public GameObject Map1Button;
	public GameObject Map2Button;
	public GameObject Map3Button;
	public GameObject Map4Button;

	DOTweenAnimation _tweenAnim1;
	DOTweenAnimation _tweenAnim2;
	DOTweenAnimation _tweenAnim3;
	DOTweenAnimation _tweenAnim4;

	static bool ShowChartBoostFlag = true;

	void Awake () {

		
	}

	void Start () {
		
		_tweenAnim1 = Map1Button.GetComponent<DOTweenAnimation>();
		_tweenAnim2 = Map2Button.GetComponent<DOTweenAnimation>();
		_tweenAnim3 = Map3Button.GetComponent<DOTweenAnimation>();
		_tweenAnim4 = Map4Button.GetComponent<DOTweenAnimation>();

		UpdateCurrentMap ();
			
		ShowChartBoostFlag = !ShowChartBoostFlag;

	}

	public void OnSelectMap(int Index) {

		Map.GotoMap (Index);

		UpdateCurrentMap ();

	}

	void OnEnable () {
		AdmobManager.Instance.ShowInterstitial ();
	}

	void UpdateCurrentMap() {

		Map1.SetActive (Map.CurrentMapIndex == 1);
		Map2.SetActive (Map.CurrentMapIndex == 2);
		Map3.SetActive (Map.CurrentMapIndex == 3);
		Map4.SetActive (Map.CurrentMapIndex == 4);

		IndicatorMap1.SetActive (Map.CurrentMapIndex == 1);
		IndicatorMap2.SetActive (Map.CurrentMapIndex == 2);
		IndicatorMap3.SetActive (Map.CurrentMapIndex == 3);
		IndicatorMap4.SetActive (Map.CurrentMapIndex == 4);

		ActiveTweenAnim ();

	}

	void ActiveTweenAnim() {

		// All four are paused first, so only the selected map's button animates.
		_tweenAnim1.DOPause ();
		_tweenAnim2.DOPause ();
		_tweenAnim3.DOPause ();
		_tweenAnim4.DOPause ();

		if (IndicatorMap1.activeSelf) {
			_tweenAnim1.DOPlay();
		} else if (IndicatorMap2.activeSelf) {
			_tweenAnim2.DOPlay();
		} else if (IndicatorMap3.activeSelf) {
			_tweenAnim3.DOPlay();
		} else {
			// Reached whenever no indicator for maps 1 to 3 is active, including an index outside
			// 1 to 4.
			_tweenAnim4.DOPlay();
		}

	}

}
