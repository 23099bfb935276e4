/*
 * Prepares the main menu: the urban theme, and the phone shown or hidden by the HUD option but
 * with its component disabled and the logo displayed. The reticle raycaster is switched on for
 * menu selection, camera bob is cancelled, the tint fades out over two seconds, and the music
 * fades out over five. Dismount resets the stopwatch.
 */
using Runner.MySystem.Booting;
using Runner.UI;
using UnityEngine;
using Runner.Media.Audio;

namespace Runner.MainMenu
{
    public class MainMenuBootstrapper : Bootstrapper
    {
        /* Messages */
        public override void Boot()
        {
            base.Boot();

            // Style
            Global.graphicsManager.SetTheme(Theme.Urban);

            // HUD
            if (Global.optionsManager.Hud)
            {
                Global.mainPlayer.phone.Activate();
            }
            else
            {
                Global.mainPlayer.phone.Deactivate();
            }

            // A course's first-stage boot re-enables this component.
            Global.mainPlayer.phone.enabled = false;
            Global.mainPlayer.phone.SetBannerText("");
            Global.mainPlayer.phone.SetInfoText("");
            Global.mainPlayer.phone.SetDisplayMode(Phone.DisplayMode.Logo);

            Global.mainPlayer.reticleRaycaster.enabled = true;
            // Initialize runs before Activate.
            Global.mainPlayer.reticleRaycaster.Initialize();
            Global.mainPlayer.reticleRaycaster.Activate();

            // Handle Mount
            Global.mainPlayer.cameraBobModule.Cancel();
            Global.mainPlayer.cameraTinter.FadeOut(2f);

            // Sounds
            if (Global.optionsManager.UseSounds) Global.ambienceManager.SetAmbience(Theme.Urban);
            if (Global.optionsManager.UseMusic) Global.musicManager.Stop(5f);
        }

        public override void Dismount()
        {
            base.Dismount();
            // The reset happens again on a world's first stage, in CourseBootstrapper.Boot.
            Global.stopwatch.Reset();
        }
    }
}
