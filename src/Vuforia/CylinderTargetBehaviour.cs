/*
 * Concrete component adding nothing; all behaviour comes from CylinderTargetAbstractBehaviour.
 */
using UnityEngine;

namespace Vuforia
{
    public class CylinderTargetBehaviour : CylinderTargetAbstractBehaviour
    {
       
    }
}
