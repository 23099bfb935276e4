/*
 * One row of the record poster: a title and four times. The overall time is formatted with the
 * extra true flag, and the per-course times are formatted without it.
 */
using UnityEngine.UI;
using UnityEngine;

namespace Runner.MainMenu
{
    public class TrackRecordPosterEntry : MonoBehaviour
    {
        public Text titleText;
        public Text overallTimeText;
        public Text course1TimeText;
        public Text course2TimeText;
        public Text course3TimeText;

        /* Methods */
        public virtual void SetTitle(object message)
        {
            // A null message throws here, because ToString is called on it directly.
            titleText.text = message.ToString();
        }

        public virtual void SetTimeOverall(float time)
        {
            overallTimeText.text = TextFormatter.FormatTime(time, true);
        }

        public virtual void SetTimeCourse1(float time)
        {
            course1TimeText.text = TextFormatter.FormatTime(time);
        }

        public virtual void SetTimeCourse2(float time)
        {
            course2TimeText.text = TextFormatter.FormatTime(time);
        }

        public virtual void SetTimeCourse3(float time)
        {
            course3TimeText.text = TextFormatter.FormatTime(time);
        }
    }
}
