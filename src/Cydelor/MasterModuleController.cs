/*
 * Initializes a set of modules and keeps one of them active. Switching deactivates the current
 * module before activating the selected one.
 */
using UnityEngine;

namespace Cydelor
{

	public class MasterModuleController : MonoBehaviour
	{
		public Module[] modules;

		public Module activeModule;

		public int Length
		{
			get { return modules.Length; }
		}

		public virtual void Initialize()
		{
			for (int i = 0; i < Length; i++)
			{
				Module module = modules[i];
				// Empty slots are skipped, so a partly filled array still initializes.
				if (!module)
					continue;

				module.Initialize();
			}
		}

		public void SetActiveModule(int index)
		{
			// An index out of range throws. A null slot leaves the current active module
			// untouched.
			Module module = modules[index];
			if (module == null)
				return;

			if (activeModule)
			{
				activeModule.Deactivate();
			}

			activeModule = module;
			activeModule.Activate();
		}
	}
}
