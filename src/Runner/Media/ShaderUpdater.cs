/*
 * After each frame's updates, publishes the main player's body position as the global shader
 * vector _AgentPos, caching the body at Start.
 */
using UnityEngine;

namespace Runner.Media
{
	public class ShaderUpdater : MonoBehaviour
	{

		Movement.Body body;

		/// <summary>
		/// The property ID is looked up once and reused every frame.
		/// </summary>
		readonly int ID_AGENTPOS = Shader.PropertyToID("_AgentPos");

		protected virtual void Start()
		{
			this.body = Global.mainPlayer.body;
		}

		protected virtual void LateUpdate()
		{
			Shader.SetGlobalVector(ID_AGENTPOS, body.position);
		}
	}
}
