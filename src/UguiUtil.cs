using UnityEngine;
using DG.Tweening;

/// <summary>
/// Slides popup parts in and out on real time, so they move while the game is paused.
/// </summary>
public class UguiUtil {

	public static void moveInGUI (GameObject obj, float x, float y, float duration) {
		obj.transform.DOKill (true);
		var place = obj.transform.localPosition;
		obj.transform.localPosition = place + new Vector3 (x, y, 0);
		obj.transform.DOLocalMove (place, duration).SetUpdate (true);
	}

	public static void moveOutGUI (GameObject obj, float x, float y, float duration) {
		obj.transform.DOKill (true);
		var place = obj.transform.localPosition;
		// Put back once out of sight, so the next moveInGUI slides in from the same place.
		obj.transform.DOLocalMove (place + new Vector3 (x, y, 0), duration).SetUpdate (true).OnComplete (() => {
			obj.transform.localPosition = place;
		});
	}
}
