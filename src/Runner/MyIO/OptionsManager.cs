/*
 * Holds the player's menu options as ints read from PlayerPrefs, each with a default used when no
 * value is stored. Typed properties turn them into bools or enums. Each Cycle method advances one
 * option to its next value, wrapping by the option's count of choices, and writes it back at once.
 * Clear resets the stored values and the fields to the same defaults the constructor uses.
 */
using UnityEngine;

namespace Runner.MyIO
{
    public class OptionsManager : PrefsManager
    {
        /// <summary>
        /// Stored ints: 0 or 1 for the switches, 0 to 3 for quality, 0 to 4 for speed, 0 or 1 for
        /// hud and hints as cycled.
        /// </summary>
        protected int useMusic, useSounds, useVRMode, quality, speed, hud, hints;

        private const string
            PREF_USEMUSIC = "useMusic",
            PREF_USESOUNDS = "useSounds",
            PREF_USEVRMODE = "useVRMode",
            PREF_QUALITY = "quality",
            PREF_SPEED = "speed",
            PREF_HUD = "hud",
            PREF_HINTS = "hints";


        public bool UseMusic
        {
            get => useMusic != 0;
        }
        public bool UseSounds
        {
            get => useSounds != 0;
        }
        public bool UseVRMode
        {
            get => useVRMode != 0;
        }
        public Quality Quality
        {
            // An unchecked cast, so a stored value outside the enum passes through unchanged.
            get => (Quality)quality;
        }
        public bool Hud
        {
            get => hud != 0;
        }
        public SpeedOption Speed
        {
            get => (SpeedOption)speed;
        }
        public HintOption Hints
        {
            get
            {
                // Stored values other than 0, 1 and 2 read as Off; a stored 7, for example, gives
                // Off.
                switch (hints)
                {
                    case 0: return HintOption.Off;
                    case 1: return HintOption.On;
                    case 2: return HintOption.Auto;
                    default: return HintOption.Off;
                }
            }
        }


        /// <summary>
        /// A key that was never saved reads as the default given here; speed, for example, starts
        /// at 2.
        /// </summary>
        public OptionsManager()
        {
            useMusic = PlayerPrefs.GetInt(PREF_USEMUSIC, 1);
            useSounds = PlayerPrefs.GetInt(PREF_USESOUNDS, 1);
            useVRMode = PlayerPrefs.GetInt(PREF_USEVRMODE, 1);
            quality = PlayerPrefs.GetInt(PREF_QUALITY, 1);
            speed = PlayerPrefs.GetInt(PREF_SPEED, 2);
            hud = PlayerPrefs.GetInt(PREF_HUD, 1);
            hints = PlayerPrefs.GetInt(PREF_HINTS, 1);
        }
        public void Clear()
        {
            // These defaults must match the constructor's, or a cleared store and a fresh start
            // would disagree.
            PlayerPrefs.SetInt(PREF_USEMUSIC, 1);
            PlayerPrefs.SetInt(PREF_USESOUNDS, 1);
            PlayerPrefs.SetInt(PREF_USEVRMODE, 1);
            PlayerPrefs.SetInt(PREF_QUALITY, 1);
            PlayerPrefs.SetInt(PREF_SPEED, 2);
            PlayerPrefs.SetInt(PREF_HUD, 1);
            PlayerPrefs.SetInt(PREF_HINTS, 1);

            useMusic = 1;
            useSounds = 1;
            useVRMode = 1;
            quality = 1;
            speed = 2;
            hud = 1;
            hints = 1;
        }
        public void CycleUseMusic()
        {
            // Increments then wraps, so 0 becomes 1 and 1 becomes 0.
            useMusic = (++useMusic) % 2;
            PlayerPrefs.SetInt(PREF_USEMUSIC, useMusic);
        }
        public void CycleUseSounds()
        {
            useSounds = (++useSounds) % 2;
            PlayerPrefs.SetInt(PREF_USESOUNDS, useSounds);
        }
        public void CycleUseVRMode()
        {
            useVRMode = (++useVRMode) % 2;
            PlayerPrefs.SetInt(PREF_USEVRMODE, useVRMode);
        }
        public void CycleQuality()
        {
            // Four levels: 3 becomes 4, which wraps to 0.
            quality = (++quality) % 4;
            PlayerPrefs.SetInt(PREF_QUALITY, quality);
        }
        public void CycleSpeed()
        {
            // Five levels, so from the default 2 successive calls give 3, 4, 0, 1, 2.
            speed = (++speed) % 5;
            PlayerPrefs.SetInt(PREF_SPEED, speed);
        }
        public void CycleHud()
        {
            hud = (++hud) % 2;
            PlayerPrefs.SetInt(PREF_HUD, hud);
        }
        public void CycleHints()
        {
            // Alternates between 0 and 1.
            hints = (++hints) % 2;
            PlayerPrefs.SetInt(PREF_HINTS, hints);
        }
    }
}
