// The tests' one scene helper: resets the stand-ins, makes objects as a loaded scene would, and fails a
// test on any script error the engine logged.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public abstract class Scene : IDisposable {

	readonly StringWriter errors = new StringWriter ();

	protected Scene () {
		Engine.Reset ();
		Console.SetError (errors);
		DarkTonic.MasterAudio.MasterAudio.PlayedSounds.Clear ();
		DarkTonic.MasterAudio.MasterAudio.MixerMuted = false;
		DarkTonic.MasterAudio.MasterAudio.PlaylistsMuted = false;
		AdmobManager.Instance = new AdmobManager ();
		typeof(LoadingPopup).GetField ("ShouldShow", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, false);
		CompleteLevelPopup.IsClickedNext = false;
		GameController.Instance.StartGame ();
	}

	public void Dispose () {
		Assert.Equal ("", errors.ToString ());
	}

	// An object with a component whose null public fields of Unity types get fresh objects, set up, then woken.
	protected static T Make<T> (Action<T> setup = null, string name = null) where T : Component {
		var obj = new GameObject (name ?? typeof(T).Name, typeof(RectTransform));
		obj.SetActive (false);
		var component = obj.AddComponent<T> ();
		foreach (var field in typeof(T).GetFields (BindingFlags.Public | BindingFlags.Instance)) {
			var type = field.FieldType;
			if (field.GetValue (component) != null || type.Assembly != typeof(GameObject).Assembly) {
				continue;
			}
			if (type == typeof(GameObject)) {
				field.SetValue (component, new GameObject (field.Name, typeof(RectTransform)));
			} else if (type == typeof(Sprite)) {
				field.SetValue (component, new Sprite ());
			} else if (typeof(Transform).IsAssignableFrom (type)) {
				field.SetValue (component, new GameObject (field.Name, typeof(RectTransform)).transform);
			} else if (typeof(Component).IsAssignableFrom (type)) {
				field.SetValue (component, new GameObject (field.Name, typeof(RectTransform)).AddComponent (type));
			}
		}
		if (setup != null) {
			setup (component);
		}
		obj.SetActive (true);
		return component;
	}

	// As Make, at (x, y), with a trigger box.
	protected static T Obj<T> (float x, float y = 0, Action<T> setup = null, string name = null) where T : Component => Make<T> (c => {
		c.transform.position = new Vector3 (x, y);
		c.gameObject.AddComponent<BoxCollider2D> ().isTrigger = true;
		setup?.Invoke (c);
	}, name);
}
