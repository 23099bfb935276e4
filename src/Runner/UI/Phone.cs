using UnityEngine;
using UnityEngine.UI;
using Runner.Media.Audio;

namespace Runner.UI
{
    /// <summary>
    /// Properties and behaviors relevant to the in-game Phone.
    /// </summary>
    public class Phone : MonoBehaviour
    {
        public enum DisplayMode
        {
            None,
            Logo,
            Collecting,
            Exiting,
            Postgame
        }

        // Constant variables
        private static readonly int ID_RINGED = Animator.StringToHash("ringed");

        [Header("Text Fields")]

        public GameObject phone;

        public Text bannerText;

        public Text objectiveText;

        public Text infoText;

        public Animator animator;

        [Header("Image Components")]

        public Image logoImage;

        public Image diamondImage;

        public Image flagImage;

        public Image trophyImage;

        [Header("Display Parents")]

        public GameObject logoParent;

        public GameObject objectiveParent;

        public GameObject exitingParent;

        public GameObject postgameParent;

        protected virtual void Update()
        {
            // Runs every frame while this object is active. It writes the elapsed race time to the
            // main player's phone, not necessarily to this instance.
            Global.mainPlayer.phone.SetInfoText(TextFormatter.FormatTime(Global.stopwatch.TotalDuration, false));
        }

        /// <summary>
        /// Activates the phone in the game world.
        /// </summary>
        public void Activate()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Deactivates the phone in the game world.
        /// </summary>
        public void Deactivate()
        {
            // While inactive, Update stops, so the time readout freezes at its last value.
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Sets the banner text, the hint that appears above the phone when the player has completed a goal.
        /// </summary>
        public void SetBannerText(object message)
        {
            // A null message throws here, as it does in the other text setters.
            bannerText.text = message.ToString();
        }

        /// <summary>
        /// Sets the objective text, which describes what the player is currently wanting to collect.
        /// </summary>
        public void SetObjectiveText(object message)
        {
            objectiveText.text = message.ToString();
            // Shifts the text right by 12 units per character beyond the first, e.g. "Gems" (4
            // chars) gives x = 36. A one-character text sits at 0, and an empty text moves to -12.
            float x = 12 * (objectiveText.text.Length - 1);
            objectiveText.rectTransform.anchoredPosition = new Vector3(x, 0, 0);
        }

        /// <summary>
        /// Sets the info text on the screen's readout, displaying the current time.
        /// </summary>
        public void SetInfoText(object message)
        {
            infoText.text = message.ToString();
        }

        /// <summary>
        /// Sets the colored components of the phone based on the objective that the player is focused on.
        /// </summary>
        public void SetObjectiveColor(Color color)
        {
            // Only the objective text and the diamond take the colour. The flag and trophy images
            // keep their own.
            objectiveText.color = diamondImage.color = color;
        }

        /// <summary>
        /// When called, all other objects are turned off, and the object corresponding to the specified game phase
        /// is activated. ex: when the player is collecting checkpoints, the "Collecting" object in the phone is
        /// activated, and all the others (the logo, the postgame data) are being deactivated and hidden.
        /// </summary>
        public void SetDisplayMode(DisplayMode displayMode)
        {
            // Every case sets all four parents, so at most one stays visible. A value outside the
            // enum leaves them unchanged.
            switch (displayMode)
            {
                case DisplayMode.None:
                    logoParent.SetActive(false);
                    objectiveParent.SetActive(false);
                    exitingParent.SetActive(false);
                    postgameParent.SetActive(false);
                    break;
                case DisplayMode.Logo:
                    logoParent.SetActive(true);
                    objectiveParent.SetActive(false);
                    exitingParent.SetActive(false);
                    postgameParent.SetActive(false);
                    break;
                case DisplayMode.Collecting:
                    logoParent.SetActive(false);
                    objectiveParent.SetActive(true);
                    exitingParent.SetActive(false);
                    postgameParent.SetActive(false);
                    break;
                case DisplayMode.Exiting:
                    logoParent.SetActive(false);
                    objectiveParent.SetActive(false);
                    exitingParent.SetActive(true);
                    postgameParent.SetActive(false);
                    break;
                case DisplayMode.Postgame:
                    logoParent.SetActive(false);
                    objectiveParent.SetActive(false);
                    exitingParent.SetActive(false);
                    postgameParent.SetActive(true);
                    break;
            }
        }

        public void Vibrate()
        {
            // Each call fires the ring animation and plays the notify sound again, even while a
            // ring is already showing.
            animator.SetTrigger(ID_RINGED);
            Global.audioHelper.Play(AudioCategory.System, "Notify");
        }
    }
}
