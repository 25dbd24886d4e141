// Stand-in for the Standard-Assets-style helicopter controller (Tools.HelicopterController): turns by the roll/pitch/yaw inputs and flies forward at a throttle-set speed.
using System;
using UnityEngine;

namespace Tools
{
	public class HelicopterController : MonoBehaviour
	{
		public float MaxSpeed = 30f;
		public float Acceleration = 10f;
		public float TurnRate = 60f;

		public float PitchAngle { get; private set; }
		public float RollAngle { get; private set; }
		public float Altitude { get; private set; }
		public float ForwardSpeed { get; private set; }

		public void Move(float roll, float pitch, float yaw, float throttle, bool airBrakes)
		{
			float dt = Time.deltaTime;
			float step = TurnRate * dt;
			transform.rotation = transform.rotation * Quaternion.Euler(Mathf.Clamp(pitch, -1f, 1f) * step, Mathf.Clamp(yaw, -1f, 1f) * step, -Mathf.Clamp(roll, -1f, 1f) * step);
			float speed = MaxSpeed * Mathf.Clamp01(throttle) * (airBrakes ? 0.5f : 1f);
			ForwardSpeed += Mathf.Clamp(speed - ForwardSpeed, -Acceleration * dt, Acceleration * dt);
			transform.position += transform.forward * ForwardSpeed * dt;
			PitchAngle = -(float)Math.Asin(Mathf.Clamp(transform.forward.y, -1f, 1f));
			RollAngle = -(float)Math.Asin(Mathf.Clamp(transform.right.y, -1f, 1f));
			Altitude = transform.position.y;
		}
	}
}
