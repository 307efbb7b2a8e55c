using UnityEngine;

namespace EVP
{
    /// <summary>
    /// Serializable lets Unity show and save these fields inside the component that holds them.
    /// </summary>
    [System.Serializable]
    public class CameraOrbitSettings
    {
        public float distance = 10f;
        /// <summary>
        /// Space(5) only adds a gap between field groups in the Inspector and has no effect at
        /// runtime.
        /// </summary>
        [Space(5)]
        public float horizontalSpeed = 5f;
        public float verticalSpeed = 2.5f;
        public float distanceSpeed = 10f;
        [Space(5)]
        public float minVerticalAngle = -20f;
        public float maxVerticalAngle = 80f;
        /// <summary>
        /// The default distance of 10 lies inside the range from minDistance 5 to maxDistance 50.
        /// </summary>
        public float minDistance = 5f;
        public float maxDistance = 50f;
        [Space(5)]
        public float orbitDamping = 4f;
        public float distanceDamping = 4f;
    }

    [System.Serializable]
    public class CameraSmoothFollowSettings
    {
        // target explained as the vehicle for this sample
        public float distance = 10f;
        public float height = 5f;
        public float viewHeightRatio = 0.5f;                    // Describe the vertical center in which the camera is looking (relative to the vehicle height)
        [Space(5)]
        public float heightDamping = 2f;
        public float rotationDamping = 3f;
        [Space(5)]
        public bool followVelocity = true;                      // if true, the Camera adjusts its position/angle considering velocity and inertia of the vehicle
        public float velocityDamping = 5f;
    }
}

namespace Soomla.Store.Example
{
    public class Example : MonoBehaviour {

    // this is the entry point of this test app - we simply open our example window
        void Start () {
            ExampleWindow.OpenWindow();
        }
    }
}
