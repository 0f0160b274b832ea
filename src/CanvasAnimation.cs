/*
 * Drives one UI element's entrance, exit and motion effects by handing each request to the slide,
 * bounce, swing, move or fade component on the same object, while controlling visibility through
 * the CanvasGroup alpha. Awake caches those components and records the element's starting
 * position, scale and rotation as their defaults. Each time the element is enabled it is hidden
 * and then shown again one second later by a delayed call. Overloads that take another
 * CanvasAnimation set the queueing flag and start a coroutine. The coroutine waits for that other
 * element to start and then finish playing, runs the matching direct method, and then clears the
 * flag.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(SlideAnimation))]
[RequireComponent(typeof(BounceAnimation))]
[RequireComponent(typeof(SwingAnimation))]
[RequireComponent(typeof(MoveAnimation))]
[RequireComponent(typeof(FadeAnimation))]
[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(CanvasGroup))]
public class CanvasAnimation : MonoBehaviour {

	/// <summary>
	/// Delay in seconds before slide and bounce animations are cut off by stopAnimation; zero or a
	/// negative value turns the cut-off off.
	/// </summary>
	public float forceStopAnimationAfterSecond;
	/// <summary>
	/// When true, OnEnable leaves the current alpha alone instead of hiding the element.
	/// </summary>
	public bool disableTransparent;
	/// <summary>
	/// When true, OnEnable does not schedule the one-second return to full alpha, so the element
	/// stays at whatever alpha it has until an animation call shows it.
	/// </summary>
	public bool keepTransparent;
	private SlideAnimation slideAnimation;
	private BounceAnimation bounceAnimation;
	private SwingAnimation swingAnimation;
	private MoveAnimation moveAnimation;
	private FadeAnimation fadeAnimation;

	private bool playing;
	private bool queueing;

	/// <summary>
	/// findObject must run before initialize, because initialize calls into the cached component
	/// references.
	/// </summary>
	void Awake(){
		findObject ();
		initialize ();
	}

	/// <summary>
	/// Runs on every enable, not only the first; Invoke finds alphaToMax by its string name, so
	/// renaming that method stops the delayed reveal without a compile error.
	/// </summary>
	void OnEnable(){
		if (!disableTransparent) GetComponent<CanvasGroup> ().alpha = 0;
		if (!keepTransparent) Invoke ("alphaToMax", 1);
	}

	private void findObject(){
		slideAnimation = GetComponent<SlideAnimation> ();
		bounceAnimation = GetComponent<BounceAnimation> ();
		swingAnimation = GetComponent<SwingAnimation> ();
		moveAnimation = GetComponent<MoveAnimation> ();
		fadeAnimation = GetComponent<FadeAnimation> ();
	}

	private void initialize(){
		// These defaults are the RectTransform values at Awake, so later animations return to the
		// layout pose the element had when it loaded.
		slideAnimation.setDefaultPosition (GetComponent<RectTransform> ().anchoredPosition);
		bounceAnimation.setDefaultScale (GetComponent<RectTransform> ().localScale);
		swingAnimation.setDefaultPosition (GetComponent<RectTransform> ().anchoredPosition);
		swingAnimation.setDefaultScale (GetComponent<RectTransform> ().localScale);
		swingAnimation.setDefaultRotation (GetComponent<RectTransform> ().eulerAngles);
		moveAnimation.setDefaultPosition (GetComponent<RectTransform> ().anchoredPosition);
	}

	/// <summary>
	/// Invoke finds stopAnimation by its string name; only the slide and bounce paths call this.
	/// </summary>
	private void forceStopAnimation(){
		if (forceStopAnimationAfterSecond > 0) {
			Invoke ("stopAnimation", forceStopAnimationAfterSecond);
		}
	}

	public void alphaToMax(){
		GetComponent<CanvasGroup> ().alpha = 1;
	}

	public void stopAnimation(){
		// StopAllCoroutines also cancels any queued animation still waiting on another element, so
		// that animation never starts; the move component is not told to stop here.
		StopAllCoroutines ();
		slideAnimation.stopAnimation ();
		bounceAnimation.stopAnimation ();
		swingAnimation.stopAnimation ();
		fadeAnimation.stopAnimation ();
	}

	public void slideIn(Posisi posisi){
		slideAnimation.slideIn (posisi);
		// Setting alpha to 1 makes the element visible at once even if OnEnable's delayed reveal
		// has not fired yet.
		alphaToMax ();
		forceStopAnimation ();
	}

	public void slideOut(Posisi posisi){
		slideAnimation.slideOut (posisi);
		alphaToMax ();
		forceStopAnimation ();
	}

	public void bounceIn(bool membesar, bool isBouncing){
		bounceAnimation.bounceIn (membesar, isBouncing);
		alphaToMax ();
		forceStopAnimation ();
	}

	public void bounceOut(bool membesar, bool isBouncing){
		bounceAnimation.bounceOut (membesar, isBouncing);
		alphaToMax ();
		forceStopAnimation ();
	}

	public void swing(SwingDirection direction){
		swingAnimation.startSwing (direction);
		alphaToMax ();
	}

	public void moveToSet(){
		moveAnimation.moveToDistanceSet ();
		alphaToMax ();
	}

	public void moveToSet(Vector2 distance){
		moveAnimation.moveToDistanceSet (distance);
		alphaToMax ();
	}

	public void moveToDefault(){
		moveAnimation.moveToDefaultPos ();
		alphaToMax ();
	}

	/// <summary>
	/// Alpha is left to the fade component here.
	/// </summary>
	public void autoFade(){
		fadeAnimation.fadeInAndOut ();
	}

	public void slideIn(Posisi posisi, CanvasAnimation playAfter){
		queueing = true;
		// Returns at once; the wait runs as a coroutine on this object, so disabling this object
		// also ends the wait.
		StartCoroutine (coroutineQueueSlideIn (playAfter, posisi));
	}

	public void slideOut(Posisi posisi, CanvasAnimation playAfter){
		queueing = true;
		StartCoroutine (coroutineQueueSlideOut (playAfter, posisi));
	}

	public void bounceIn(bool membesar, bool isBouncing, CanvasAnimation playAfter){
		queueing = true;
		StartCoroutine (coroutineQueueBounceIn (playAfter, membesar, isBouncing));
	}

	public void bounceOut(bool membesar, bool isBouncing, CanvasAnimation playAfter){
		queueing = true;
		StartCoroutine (coroutineQueueBounceOut (playAfter, membesar, isBouncing));
	}

	public void swing(SwingDirection direction, CanvasAnimation playAfter){
		queueing = true;
		StartCoroutine (coroutineQueueSwing (playAfter, direction));
	}

	public void moveToSet(CanvasAnimation playAfter){
		queueing = true;
		StartCoroutine (coroutineQueueMoveToSet (playAfter, Vector2.zero));
	}

	public void moveToSet(Vector2 distance, CanvasAnimation playAfter){
		queueing = true;
		StartCoroutine (coroutineQueueMoveToSet (playAfter, distance));
	}

	public void moveToDefault(CanvasAnimation playAfter){
		queueing = true;
		StartCoroutine (coroutineQueueMoveToDefault (playAfter));
	}

	public void autoFade(CanvasAnimation playAfter){
		fadeAnimation.fadeInAndOut ();
	}

	public bool isPlaying(){
		// Only slide, bounce and move count as playing, so an element that only swings or fades
		// neither starts nor ends the wait in another element's queued coroutine.
		if (slideAnimation.isPlaying () || bounceAnimation.isPlaying () || moveAnimation.isPlaying ()) {
			return true;
		}
		return false;
	}

	public bool isQueueing(){
		return queueing;
	}

	private IEnumerator coroutineQueueSlideIn(CanvasAnimation ca, Posisi pos){
		// Cancelling the pending reveal keeps the element hidden while it waits; slideIn sets
		// alpha to 1 when it finally runs, whereas the out, swing and move variants show the
		// element right away.
		CancelInvoke ("alphaToMax");
		// The first loop waits for ca to start and the second waits for it to stop, so if ca has
		// already finished, this waits for ca's next animation.
		while (!ca.isPlaying ()) {
			yield return null;
		}
		while (ca.isPlaying ()) {
			yield return null;
		}
		slideIn (pos);
		forceStopAnimation ();
		queueing = false;
	}

	private IEnumerator coroutineQueueSlideOut(CanvasAnimation ca, Posisi pos){
		alphaToMax ();
		while (!ca.isPlaying ()) {
			yield return null;
		}
		while (ca.isPlaying ()) {
			yield return null;
		}
		slideOut (pos);
		forceStopAnimation ();
		queueing = false;
	}

	private IEnumerator coroutineQueueBounceIn(CanvasAnimation ca, bool membesar, bool isBouncing){
		CancelInvoke ("alphaToMax");
		while (!ca.isPlaying ()) {
			yield return null;
		}
		while (ca.isPlaying ()) {
			yield return null;
		}
		bounceIn (membesar, isBouncing);
		forceStopAnimation ();
		queueing = false;
	}

	private IEnumerator coroutineQueueBounceOut(CanvasAnimation ca, bool membesar, bool isBouncing){
		alphaToMax ();
		while (!ca.isPlaying ()) {
			yield return null;
		}
		while (ca.isPlaying ()) {
			yield return null;
		}
		bounceOut (membesar, isBouncing);
		forceStopAnimation ();
		queueing = false;
	}

	private IEnumerator coroutineQueueSwing(CanvasAnimation ca, SwingDirection dir){
		alphaToMax ();
		while (!ca.isPlaying ()) {
			yield return null;
		}
		while (ca.isPlaying ()) {
			yield return null;
		}
		swing (dir);
		queueing = false;
	}

	private IEnumerator coroutineQueueMoveToSet(CanvasAnimation ca, Vector2 distance){
		alphaToMax ();
		while (!ca.isPlaying ()) {
			yield return null;
		}
		while (ca.isPlaying ()) {
			yield return null;
		}
		// A zero distance selects the overload without an argument, so moveToSet(Vector2.zero,
		// playAfter) plays the move component's own distance instead of a zero-length move.
		if (distance == Vector2.zero) {
            moveToSet();
        }else {
            moveToSet(distance);
        }
		queueing = false;
	}

	private IEnumerator coroutineQueueMoveToDefault(CanvasAnimation ca){
		alphaToMax ();
		while (!ca.isPlaying ()) {
			yield return null;
		}
		while (ca.isPlaying ()) {
			yield return null;
		}
		moveToDefault ();
		queueing = false;
	}

	private IEnumerator coroutineQueueAutoFade(CanvasAnimation ca){
		CancelInvoke ("alphaToMax");
		while (!ca.isPlaying ()) {
			yield return null;
		}
		while (ca.isPlaying ()) {
			yield return null;
		}
		autoFade ();
		queueing = false;
	}

}
