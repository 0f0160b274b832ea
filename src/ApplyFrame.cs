/*
 * Swaps the attached Image's sprite for the frames entry at the given index, which the frame
 * picker supplies from its carousel position.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(Image))]
public class ApplyFrame : MonoBehaviour
{
    [SerializeField]
    private Sprite[] frames;

    void Start()
    {

    }

    public void setFrame(int idFrame)
    {
        GetComponent<Image>().sprite = frames[idFrame];
    }
}
