/*
 * Interactive object that toggles an Outline component as its highlight and reports success from
 * Use whenever it is not Locked.
 */
using Models;
using Models.Interactive;
using UnityEngine;

namespace Controllers.World
{
	public class UsableObject : MonoBehaviour, IBaseInteractive
	{
		public bool Locked;
		Outline _outline;

		public bool OneTimeUse { get; set; }

		public GameObject MainGameObject { get; set; }

		public int GlobalId { get; set; }

		void Awake () {
			MainGameObject = gameObject;
			_outline = GetComponent<Outline>();
			if(_outline == null){
				// Without an Outline the highlight calls do nothing; this only logs.
				Debug.Log("killer--UsableObject No outline at " + gameObject.name);
			}
		}

		public bool Use(PlayerViewController pvc = null)
		{
			// A locked object refuses use and returns false without calling StartAction.
			if(!Locked)
			{
				StartAction ();
				return true;
			}
			return false;
		}

		public bool IsUsing()
		{
			return true;
		}

		public void EnableInteractiveView()
		{
			if (_outline != null)
			{
				_outline.enabled = true;	
			}

		}

		public void DisableInteractiveView()
		{
			if (_outline != null)
			{
				_outline.enabled = false;	
			}
		}

		void StartAction(){
		}
	}
}
