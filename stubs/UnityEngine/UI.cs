// Stand-in for the Unity engine: the UnityEngine.UI components and the UnityEngine.SceneManagement namespace.
namespace UnityEngine.UI {

	public class Graphic : MonoBehaviour {

		public Color color = Color.white;
	}

	public class Image : Graphic {

		public Sprite sprite;

		public void SetNativeSize () {
		}
	}

	public class Text : Graphic {

		public string text = "";
	}

	public class Button : MonoBehaviour {

		public bool interactable = true;
	}

	public class ScrollRect : MonoBehaviour {

		public Vector2 normalizedPosition;
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {
	}
}
