/*
 * Fills one poster row per world with a one-based title, the best cumulative time and the best
 * times for stages 0 to 2, all taken from the track-record manager. MainMenu.Start calls it.
 */
using UnityEngine;

namespace Runner.MainMenu
{
    public class TrackRecordPosterManager : MonoBehaviour
    {
        public TrackRecordPosterEntry[] trackRecordPosterEntries;

        /* Methods */
        public virtual void UpdatePosterAuto()
        {
            // One entry per world; trackRecordPosterEntries must hold at least nine entries or
            // this throws.
            for (var i = 0; i < CONSTANT.COUNT_WORLD; i++)
            {
                TrackRecordPosterEntry entry = trackRecordPosterEntries[i];
                // Titles are one-based, so world 0 shows "1".
                entry.SetTitle($"{i + 1}");
                // The one-argument overload gives the world-wide best total, unlike the per-stage
                // cumulative call in CourseBootstrapper.
                entry.SetTimeOverall(Global.trackRecordManager.GetBestTimeCumulative(i));
                entry.SetTimeCourse1(Global.trackRecordManager.GetBestTime(i, 0));
                entry.SetTimeCourse2(Global.trackRecordManager.GetBestTime(i, 1));
                entry.SetTimeCourse3(Global.trackRecordManager.GetBestTime(i, 2));
            }
        }
    }
}
