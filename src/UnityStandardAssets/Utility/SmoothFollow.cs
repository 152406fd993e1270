using System;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class SmoothFollow : MonoBehaviour
    {

        // The target we are following
        [SerializeField]
        private Transform target;
        // The distance in the x-z plane to the target
        [SerializeField]
        private float distance = 10.0f;
        // the height we want the camera to be above the target
        [SerializeField]
        private float height = 5.0f;
        [SerializeField]
        private float rotationDamping;
        [SerializeField]
        private float heightDamping;

        private void Start()
        {
            
        }

        private void LateUpdate()
        {
            if (!target)
                return;

            // Early out if we don't have a target


            // Calculate the current rotation angles
            float wantedRotationAngle = target.eulerAngles.y;
            // Only height is damped toward this goal; the x-z distance behind the target is
            // applied exactly.
            float wantedHeight = target.position.y + height;

            float currentRotationAngle = transform.eulerAngles.y;
            float currentHeight = transform.position.y;

            // Damp the rotation around the y-axis
            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping*Time.deltaTime);

            // Damp the height
            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping*Time.deltaTime);

            // Convert the angle into a rotation
            var currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

            // Set the position of the camera on the x-z plane to:
            // distance meters behind the target
            transform.position = target.position;
            // Yaw only, so the camera sits flat distance behind and ignores target pitch and roll,
            // e.g. 10 units back along the damped heading.
            transform.position -= currentRotation*Vector3.forward*distance;

            // Set the height of the camera
            transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);


            // Always look at the target
            transform.LookAt(target);
        }
    }
}
