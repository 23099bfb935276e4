/*
 * Shows and hides a course end point's models and beacon. When its trigger fires, it hides the
 * zone and beacon and raises Entered. After a restart from the objective manager, it hides both
 * models again.
 */
using Cydelor.Rendering;
using Cydelor.TriggerSystem;
using Runner.Courses;
using System;
using UnityEngine;

namespace Runner.Engine
{

	public class Terminus : MonoBehaviour, ITriggerable
	{
		public Model terminusModel;
		public Model zoneModel;
		public ObjectiveManager objectiveManager;
		public Beacon beacon;

		protected virtual void Start()
		{
			// Subscribed in Start, so objectiveManager must be assigned before the first frame.
			objectiveManager.Restarted += HandleRestarted;
		}

		public void Activate()
		{
			terminusModel.Draw();
			zoneModel.Draw();
		}

		public void Deactivate()
		{
			terminusModel.Cull();
			zoneModel.Cull();
		}

		public void ShowBeacon()
		{
			beacon.Draw();
		}

		public void HideBeacon()
		{
			beacon.Cull();
		}

		public void HandleTriggered(object sender, EventArgs e)
		{
			zoneModel.Cull();
			beacon.Cull();
			// Passes the incoming args on unchanged, so Entered handlers receive whatever the
			// trigger sent, such as TriggerEventArgs.
			OnEnterTerminus(e);
		}

		public void HandleRestarted(object sender, EventArgs e)
		{
			Deactivate();
		}

		public event EventHandler Entered;

		protected virtual void OnEnterTerminus(EventArgs e)
		{
			Entered?.Invoke(this, e);
		}
	}
}
