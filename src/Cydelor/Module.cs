using UnityEngine;

namespace Cydelor
{
	/// <summary>
	/// A part that a MasterModuleController initializes and switches; subclasses override what
	/// each step does.
	/// </summary>
	public class Module : MonoBehaviour
	{
		public virtual void Initialize()
		{
		}

		public virtual void Activate()
		{
			enabled = true;
		}

		public virtual void Deactivate()
		{
			enabled = false;
		}
	}
}
