// Stand-in for Vuforia's target and camera-view behaviours: the bases of the project's own src/Vuforia classes.
using UnityEngine;

namespace Vuforia
{
	public abstract class ImageTargetAbstractBehaviour : TrackableBehaviour
	{
	}

	public abstract class CylinderTargetAbstractBehaviour : TrackableBehaviour
	{
	}

	public abstract class CloudRecoAbstractBehaviour : MonoBehaviour
	{
	}

	public abstract class BackgroundPlaneAbstractBehaviour : MonoBehaviour
	{
	}

	public abstract class HideExcessAreaAbstractBehaviour : MonoBehaviour
	{
	}
}
