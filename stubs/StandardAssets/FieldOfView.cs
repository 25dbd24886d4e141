// Stand-in for the field-of-view sensor (Tools.FieldOfView): each frame lists the target object (by name) when it lies within range and the view cone.
using System.Collections.Generic;
using UnityEngine;

namespace Tools
{
	public class FieldOfView : MonoBehaviour
	{
		public string TargetName = "Player";
		public float ViewRadius = 300f;
		public float ViewAngle = 120f;
		public List<Transform> DetectedTargetsList = new List<Transform>();

		private Transform _target;

		private void Update()
		{
			DetectedTargetsList.Clear();
			if (_target == null)
			{
				var go = GameObject.Find(TargetName);
				_target = go != null ? go.transform : null;
			}
			if (_target == null)
			{
				return;
			}
			var toTarget = _target.position - transform.position;
			if (toTarget.magnitude <= ViewRadius && Vector3.Angle(transform.forward, toTarget) <= ViewAngle / 2f)
			{
				DetectedTargetsList.Add(_target);
			}
		}
	}
}
