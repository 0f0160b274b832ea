/*
 * Concrete component adding nothing; all behaviour comes from CloudRecoAbstractBehaviour.
 */
using UnityEngine;

namespace Vuforia
{
    public class CloudRecoBehaviour : CloudRecoAbstractBehaviour
    {
           
    }
}
