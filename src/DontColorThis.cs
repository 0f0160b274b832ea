/*
 * Empty marker: renderers that carry it keep their own texture when the camera capture is applied
 * to the colored model.
 */
using UnityEngine;

public class DontColorThis : MonoBehaviour
{
}
