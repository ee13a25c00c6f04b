// Stand-in for Corgi Engine: components that the scripts only switch on and off or look up.
using UnityEngine;

public class AISimpleWalk : MonoBehaviour {
}

public class Stompable : MonoBehaviour {
}

public class PlayerBounds : MonoBehaviour {
}

public class PathFollow : MonoBehaviour {
}

public class CameraController : MonoBehaviour {
}
