using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// This component is used to handle tracking/targeting of a trackable.
    /// Its tasks include:
    /// - Showing/hiding its meshes when a trackable is found/lost by enabling/disabling 
    /// its renderer/colliders
    /// - Allowing other scripts to retrieve the current status by providing fields
    /// such as: trackable name and found
    /// </summary>
    public class DefaultTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
    {
        #region PRIVATE_MEMBER_VARIABLES

        /// <summary>
        /// Stays null when the GameObject has no TrackableBehaviour.
        /// </summary>
        private TrackableBehaviour mTrackableBehaviour;

        #endregion // PRIVATE_MEMBER_VARIABLES


        #region PUBLIC_MEMBER_VARIABLES
        [HideInInspector]
        public bool isFound;
        [HideInInspector]
        public string trackableName;
        #endregion // PUBLIC_MEMBER_VARIABLES



        #region UNITY_MONOBEHAVIOUR_METHODS

        void Start()
        {
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            // Without a TrackableBehaviour, no events arrive and trackableName stays unset.
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
                //store the name of the trackable
                trackableName = mTrackableBehaviour.TrackableName;
            }
        }

        #endregion // UNITY_MONOBEHAVIOUR_METHODS



        #region PUBLIC_METHODS

        /// <summary>
        /// Implementation of the ITrackableEventHandler function called when the
        /// tracking state changes.
        /// </summary>
        public void OnTrackableStateChanged(
                                        TrackableBehaviour.Status previousStatus,
                                        TrackableBehaviour.Status newStatus)
        {
            // Detected, tracked and extended-tracked count as visible. Every other status hides
            // the content.
            if (newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.TRACKED ||
                newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
            {
                OnTrackingFound();
            }
            else
            {
                OnTrackingLost();
            }
        }

        #endregion // PUBLIC_METHODS



        #region PRIVATE_METHODS

        private void OnTrackingFound()
        {
            isFound = true;
            // The true argument includes inactive children, so their renderers and colliders are
            // switched too.
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

            // Enable rendering:
            foreach (Renderer component in rendererComponents)
            {
                component.enabled = true;
            }

            // Enable colliders:
            foreach (Collider component in colliderComponents)
            {
                // Colliders follow renderers, so hidden content cannot trigger instruments or take
                // taps.
                component.enabled = true;
            }

            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
        }


        private void OnTrackingLost()
        {
            // Only components are disabled, not GameObjects, so losing tracking never runs
            // OnDisable on child scripts.
            isFound = false;
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

            // Disable rendering:
            foreach (Renderer component in rendererComponents)
            {
                component.enabled = false;
            }

            // Disable colliders:
            foreach (Collider component in colliderComponents)
            {
                component.enabled = false;
            }

            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
        }

        #endregion // PRIVATE_METHODS
    }
}
