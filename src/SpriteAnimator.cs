/*
 * Steps an Image's sprite through spritesSequences on a timer. play calls changeSprite every delay
 * seconds, starting after one delay, and changeIndex moves the index according to playMode. LOOP
 * wraps to 0, and PING_PONG turns at both ends. ONCE stops the timer and clears playing on the
 * tick after the last frame is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteAnimator : MonoBehaviour 
{
	[SerializeField] private bool autoPlay = true;
	public float delay;
	public Sprite[] spritesSequences;
	public PlayMode playMode;

	private int index;
	private bool backward;
	private bool playing;

	private void OnDisable ()
	{
		playing = false;
	}

	private void Start ()
	{
		if (autoPlay) 
		{
			play();
		}
	}

	public void play ()
	{
		playing = true;
		InvokeRepeating("changeSprite",delay,delay);
	}
	
	public void changeSprite ()
	{
		Debug.Log(index);
		GetComponent<Image>().sprite = spritesSequences[index];
		changeIndex();
	}
	
	private void changeIndex ()
	{
		if (playMode == PlayMode.LOOP) 
		{
			index++;
			if (index >= spritesSequences.Length) {
				index = 0;
			}
		} 
		else if (playMode == PlayMode.PING_PONG) {
			// With 4 sprites, ping-pong shows 0, 1, 2, 3, 2, 1, 0, 1 and so on.
			if (!backward) {
				index++;
				if (index >= spritesSequences.Length-1) {
					backward = true;
					index = spritesSequences.Length-1;
				}
			} 
			else if (backward) {
				index--;
				if (index <= 0) {
					backward = false;
					index = 0;
				}
			}
		}
		else if (playMode == PlayMode.ONCE)
		{
			if (index<spritesSequences.Length-1) 
			{
				index++;
			}
			else
			{
				CancelInvoke("changeSprite");
				playing = false;
			}
		}
	}

	public bool isPlaying ()
	{
		return playing;
	}
}
