using UnityEngine;

public enum LevelToLoad {
	MAIN_MENU,
	STORY,
	COLORING_1,
	TUTORIAL,
	QR_CODE,
	STORY_END
}
