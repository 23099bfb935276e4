using UnityEngine.Events;

#if UNITY_5_3_OR_NEWER
using UnityEngine;
#endif

namespace Cydelor.ControlSystem
{
	public class InputListener : MonoBehaviour
	{
		public UnityEvent actions;
	}
}
