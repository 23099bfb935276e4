/*
 * Sets up the credits scene with the night theme, the logo display with empty banner and info
 * text, and a two-second fade-out. It then starts the credits sequence, which returns to the main
 * menu by itself when it ends.
 */
using Runner.Media.Audio;
using Runner.UI;
using UnityEngine;

namespace Runner.CreditsEngine
{
    public class CreditsBootstrapper : MySystem.Booting.Bootstrapper
    {
        public CreditsManager creditsManager;

        /* Messages */
        public override void Boot()
        {
            base.Boot();

            // Style
            Global.graphicsManager.SetTheme(Theme.Night);

            // HUD
            Global.mainPlayer.phone.SetDisplayMode(Phone.DisplayMode.Logo);
            Global.mainPlayer.phone.SetBannerText("");
            Global.mainPlayer.phone.SetInfoText("");

            // Handle Mount
            Global.mainPlayer.cameraTinter.FadeOut(2f);

            // Begin
            creditsManager.BeginCreditsSequence();
        }
    }
}
