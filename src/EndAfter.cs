using UnityEngine;

public enum EndAfter {
	AUDIO_FINISH,
	ANIMATION_FINISH
}
