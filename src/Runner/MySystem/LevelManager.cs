/*
 * Uses nested dictionaries keyed by world, then by stage. The constructor creates an empty inner
 * map for each world from 0 to worldCount-1.
 */
using System.Collections.Generic;

namespace Runner.MySystem
{
    /// <summary>
    /// Maps world/stage to a buildIndex for Scene Management
    /// </summary>
    public class LevelManager
    {
        public Dictionary<int, Dictionary<int, int>> buildIndices;

        public LevelManager(int worldCount)
        {
            buildIndices = new Dictionary<int, Dictionary<int, int>>(worldCount);
            for (int i = 0; i < worldCount; i++)
            {
                buildIndices.Add(i, new Dictionary<int, int>());
            }
        }

        public void Add(int worldIndex, int courseIndex, int buildIndex)
        {
            // Overwrites an existing entry; a world index outside the constructed range throws
            // KeyNotFoundException.
            buildIndices[worldIndex][courseIndex] = buildIndex;
        }
    }
}
