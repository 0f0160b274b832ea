/*
 * Concrete component adding nothing; all behaviour comes from ImageTargetAbstractBehaviour.
 */
using UnityEngine;

namespace Vuforia
{
    public class ImageTargetBehaviour : ImageTargetAbstractBehaviour
    {
      
    }
}
