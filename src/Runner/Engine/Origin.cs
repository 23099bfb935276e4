/*
 * Holds one Transform reference, assigned in the inspector.
 */
using UnityEngine;

namespace Runner.Engine
{
    public class Origin : MonoBehaviour
    {
        public Transform transform;
    }
}
