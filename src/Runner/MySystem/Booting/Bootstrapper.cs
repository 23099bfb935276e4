/*
 * Base scene bootstrapper: Boot makes the scene's origin the reference frame and reframes the
 * player's body; Dismount does nothing.
 */
using Runner.Engine;
using UnityEngine;

namespace Runner.MySystem.Booting
{
    public class Bootstrapper : MonoBehaviour
	{
        public Origin origin;

		public virtual void Boot()
		{
			ReferenceFrame.SetOrigin(origin.transform);
			ReferenceFrame.Reframe(Global.mainPlayer.body);
		}

		public virtual void Dismount()
		{

		}
    }
}
