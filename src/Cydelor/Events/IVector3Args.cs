/*
 * Contract for event arguments exposing a single Vector3 value.
 */
using UnityEngine;

namespace Cydelor.Events
{
	public interface IVector3Args
	{
		Vector3 Vector3 { get; }
	}
}
