/*
 * Contract for an operation that can be cancelled.
 */
using UnityEngine.U2D;
using Runner.Media.Audio;

namespace Runner
{
	public interface IInterruptable
	{
		void Cancel();
	}
}
