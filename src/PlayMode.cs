using UnityEngine;

public enum PlayMode {
	LOOP,
	PING_PONG,
	ONCE
}
