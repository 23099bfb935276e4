/*
 * Groups the player's head, body and basis transforms with its CharacterController, and exposes
 * the view direction, controller velocity and body position as properties.
 */
using UnityEngine;

namespace Runner.Movement
{
    public class Body : MonoBehaviour
    {
        public Transform head, body, rotationBasis;
        public CharacterController characterController;
        public float eyeLevel;


        public Vector3 Vision
        {
            get => head.forward;
        }
        public Vector3 velocity
        {
            get => characterController.velocity;
        }
        public Vector3 position
        {
            get => body.position;
            // Moves the body transform directly rather than through CharacterController.Move.
            set => body.position = value;
        }
    }
}
