/*
 * Groups the references the stage logic reaches through one field: the origin, the exit, the
 * objective manager and the fireworks.
 */
using Runner.Engine;
using UnityEngine;

namespace Runner.Courses
{
    public class Course : MonoBehaviour
    {
        /* Refs */
        public Origin origin;
        public Terminus terminus;
        public ObjectiveManager objectiveManager;
        public FireworksManager fireworksManager;
    }
}
