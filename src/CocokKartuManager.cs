/*
 * Runs a memory card-matching board in which every child Image is a card. The Images are shuffled,
 * then each gets a face sprite and a pair value, so the card given sideA[i] and the card given
 * sideB[i] share value i. Cards call openCard when their flip-open finishes. Every second call
 * compares the two cards: a match fades both out, a mismatch flips both back. The win pop-up shows
 * once no cards remain.
 */
using UnityEngine;
using UnityEngine.UI;

public class CocokKartuManager : MonoBehaviour 
{

	[SerializeField] private Sprite[] sideA;
	[SerializeField] private Sprite[] sideB;
    [SerializeField] private PopUpManager popUpWin;

	private int totalOpen;
	private int totalCardLeft;
	private Image[] cards;
	private KartuCocokKartu[] faceUpCard;

	private void Start ()
	{
		findObject();
		initialize();
	}

	private void OnEnable ()
	{
		// Single touch keeps one gesture from opening two cards at once while this board is
		// active.
		Input.multiTouchEnabled = false;
	}

	private void OnDisable ()
	{
		Input.multiTouchEnabled = true;
	}

	private void findObject ()
	{
		cards = GetComponentsInChildren<Image>();
	}
	
	public void initialize ()
	{
		faceUpCard = new KartuCocokKartu[2];
		totalCardLeft = cards.Length;
		totalOpen = 0;
		randomizeCards();
		for (int i=0;i<cards.Length;i++) 
		{
			// The first sideA.Length shuffled slots get sideA faces and the rest index sideB, so
			// the board can hold no more cards than the two arrays together.
			if (i<sideA.Length) 
			{
				cards[i].GetComponent<KartuCocokKartu>().setSprite(sideA[i]);
				cards[i].GetComponent<KartuCocokKartu>().setValue(i);
			}
			else
			{
				cards[i].GetComponent<KartuCocokKartu>().setSprite(sideB[i-sideA.Length]);
				cards[i].GetComponent<KartuCocokKartu>().setValue(i-sideA.Length);
			}
			cards[i].gameObject.SetActive(true);
			cards[i].GetComponent<KartuCocokKartu>().initialize();
		}
	}
	
	public void openCard (KartuCocokKartu kartu)
	{
		faceUpCard[totalOpen] = kartu;
		totalOpen++;
		// The counter returns to 0 after the second card, so the next opened card starts a new
		// pair.
		if (totalOpen>1) 
		{
			totalOpen = 0;
			if (faceUpCard[0].getValue() == faceUpCard[1].getValue()) 
			{
				for (int i=0; i<faceUpCard.Length; i++) 
				{
					faceUpCard[i].destroy();
					faceUpCard[i] = null;
				}
				totalCardLeft = totalCardLeft - 2;
				if (totalCardLeft <= 0) 
				{
					popUpWin.setContentToShow(0);
					popUpWin.gameObject.SetActive(true);
				}
			}
			else
			{
				for (int i=0; i<faceUpCard.Length; i++) 
				{
					faceUpCard[i].tutup();
					faceUpCard[i] = null;
				}
			}
		}
	}

	private void randomizeCards()
	{
		for (int i=0; i<cards.Length; i++) 
		{
			int rnd = Random.RandomRange(0,cards.Length);
			Image temp = cards[i];
			cards[i] = cards[rnd];
			cards[rnd] = temp;
		}
	}
}
