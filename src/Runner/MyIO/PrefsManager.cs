/*
 * Base class for the PlayerPrefs-backed managers; Encode(1, 2, "progress") builds the key
 * "progress_1-2".
 */
using UnityEngine;

namespace Runner.MyIO
{
    public class PrefsManager
    {
        protected static string Encode(int world, int course, string prefix)
        {
            return string.Format("{0}_{1}-{2}", prefix, world, course);
        }
    }
}
