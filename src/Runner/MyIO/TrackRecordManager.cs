/*
 * Keeps the best time per world and course in memory, with positive infinity meaning no record.
 * Records are loaded from a binary file in persistentDataPath. The file holds two int32 sizes,
 * then rows times columns singles, world by world. Set accepts only strictly better times and
 * changes memory only, so Write must be called to persist them. Clear deletes the file and resets
 * all times.
 */
using UnityEngine;
using System.IO;

namespace Runner.MyIO
{
    public class TrackRecordManager : PrefsManager
    {
        private static readonly string PATH = Application.persistentDataPath + "/trackRecord.dat";

        private readonly CourseRecord[,] courseRecords;


        public TrackRecordManager(int rows, int columns)
        {
            courseRecords = new CourseRecord[rows, columns];
            for (int world = 0; world < rows; ++world)
            {
                for (int course = 0; course < columns; ++course)
                {
                    // Infinity makes the first finished time always beat the stored one.
                    courseRecords[world, course].time = float.PositiveInfinity;
                }
            }

            if (File.Exists(PATH))
            {
                // A truncated file ends in EndOfStreamException, which is an IOException. Times
                // read before the failure are kept.
                try
                {
                    using (BinaryReader reader = new BinaryReader(File.Open(PATH, FileMode.Open)))
                    {
                        int savedRows = reader.ReadInt32();
                        int savedColumns = reader.ReadInt32();
                        // Every saved value is read to keep the stream aligned, even those outside
                        // the current grid.
                        for (int world = 0; world < savedRows; ++world)
                        {
                            for (int course = 0; course < savedColumns; ++course)
                            {
                                float time = reader.ReadSingle();
                                // If the saved grid was 3 by 4 and the current one is 2 by 5, all
                                // 12 values are read. Worlds 0 and 1 with courses 0 to 3 are kept,
                                // and course 4 stays at infinity.
                                if (world < rows && course < columns)
                                    courseRecords[world, course].time = time;
                            }
                        }
                    }
                }
                catch (IOException)
                {
                    // unreadable record file: keep the default records
                }
            }
        }
        public void Clear()
        {
            // File.Delete does not throw when the file is absent.
            File.Delete(PATH);
            for (int world = 0; world < courseRecords.GetLength(0); ++world)
            {
                for (int course = 0; course < courseRecords.GetLength(1); ++course)
                {
                    courseRecords[world, course].time = float.PositiveInfinity;
                }
            }
        }
        public bool Set(int world, int course, float time)
        {
            float currentRecord = courseRecords[world, course].time;
            // Equal times are rejected: with a record of 30.5, a time of 30.5 returns false and
            // nothing changes.
            if (time >= currentRecord)
                return false;            

            courseRecords[world, course].time = time;
            return true;
        }
        public void Write()
        {
            // Overwrites any existing file, writing the current sizes first so a later load can
            // handle a differently sized grid.
            Stream stream = File.Create(PATH);
            BinaryWriter writer = new BinaryWriter(stream);

            writer.Write(courseRecords.GetLength(0));
            writer.Write(courseRecords.GetLength(1));
            for (int world = 0; world < courseRecords.GetLength(0); ++world)
            {
                for (int course = 0; course < courseRecords.GetLength(1); ++course)
                {
                    writer.Write(courseRecords[world, course].time);
                }
            }
            writer.Close();
        }
        public float GetBestTime(int world, int course)
        {
            return courseRecords[world, course].time;
        }
        public float GetBestTimeCumulative(int world)
        {
            // Sums the whole row, from course 0 to the last column.
            return GetBestTimeCumulative(world, courseRecords.GetLength(1) - 1);
        }
        public float GetBestTimeCumulative(int world, int course)
        {
            float cumulativeTime = 0f;
            for (int i = 0; i <= course; ++i)
            {
                // Any course without a record adds infinity, making the total infinite.
                cumulativeTime += courseRecords[world, i].time;
            }
            return cumulativeTime;
        }
    }
}
