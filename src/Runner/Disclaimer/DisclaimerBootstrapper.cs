/*
 * Hides the clouds and the phone and fades the camera tint out over one second. The clouds are
 * drawn again on Dismount.
 */
using Runner.MySystem.Booting;

namespace Runner.Disclaimer
{
    public class DisclaimerBootstrapper : Bootstrapper
    {
        /* Messages */
        public override void Boot()
        {
            base.Boot();
            Global.cloudManager.Cull();
            Global.mainPlayer.phone.Deactivate();
            Global.mainPlayer.cameraTinter.FadeOut(1f);
        }

        public override void Dismount()
        {
            base.Dismount();
            Global.cloudManager.Draw();
        }
    }
}
