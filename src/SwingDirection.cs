using UnityEngine;

public enum SwingDirection {
	NONE,
	HORIZONTAL,
	VERTICAL,
	TO_SCREEN,
	ROTATION
}
