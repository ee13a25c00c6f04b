/*
 * Keeps a Text label showing "x " followed by the game manager's Pines count, redrawing it at
 * start and on each change event.
 */
using UnityEngine;
using UnityEngine.UI;

public class PinesUpdater : MonoBehaviour
{
	Text Label;

	void Start ()
	{
		Label = GetComponent<Text> ();

		updateValue ();

		MyGameManager.Instance.PinesChangedEvent += onPinesChanged;
	}

	void OnDestroy ()
	{
		MyGameManager.Instance.PinesChangedEvent -= onPinesChanged;
	}

	void onPinesChanged (int value)
	{
		updateValue ();
	}

	void updateValue ()
	{
		Label.text = "x " + MyGameManager.Instance.Pines;
	}
}
