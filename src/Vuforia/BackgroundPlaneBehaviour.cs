/*
 * Concrete component adding nothing; all behaviour comes from BackgroundPlaneAbstractBehaviour.
 */
using UnityEngine;

namespace Vuforia
{
    public class BackgroundPlaneBehaviour : BackgroundPlaneAbstractBehaviour
    {

    }
}
