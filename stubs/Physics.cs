// A plain stand-in for the Unity engine, not the engine: a flat ground at y = 0 and a few lines of
// wheel physics, enough for the game's scripts to drive a body about.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;
	}

	public class Collision
	{
	}

	public class Material : Object
	{
	}

	public class Texture2D : Object
	{
	}

	public sealed class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity;
		public Vector3 angularVelocity;
	}

	public struct WheelFrictionCurve
	{
		public float stiffness;
	}

	public sealed class WheelCollider : Component
	{
		public float radius;
		public float suspensionDistance;
		public float motorTorque;
		public float brakeTorque;
		public float steerAngle;

		public float rpm { get; internal set; }

		public WheelFrictionCurve forwardFriction { get; set; }

		public WheelFrictionCurve sidewaysFriction { get; set; }
	}

	public static class Physics
	{
		/// <summary>Hits the ground at y = 0 where the ray meets it within maxDistance.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			Vector3 unit = direction * (1 / direction.magnitude);
			float distance = -origin.y / unit.y;
			if (!(distance >= 0 && distance <= maxDistance))
			{
				return false;
			}
			hitInfo.point = origin + unit * distance;
			return true;
		}

		/// <summary>
		/// The WheelColliders on a body's object or its children drive it: motor torque pushes it
		/// along its forward direction, brake torque slows it and never reverses it, and the mean
		/// steer angle turns it about y in proportion to its speed.
		/// </summary>
		internal static void Simulate(float deltaTime)
		{
			foreach (Rigidbody body in Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null).ToList())
			{
				Transform transform = body.transform;
				List<WheelCollider> wheels = Engine.objects.Where(o => o.activeInHierarchy && o.transform.IsWithin(transform)).Select(o => o.GetComponent<WheelCollider>()).Where(w => w != null).ToList();
				if (wheels.Count == 0)
				{
					continue;
				}
				Vector3 forward = transform.forward;
				float speed = body.velocity.x * forward.x + body.velocity.y * forward.y + body.velocity.z * forward.z;
				speed += wheels.Sum(w => w.motorTorque / w.radius) / body.mass * deltaTime;
				float braked = Math.Max(Math.Abs(speed) - wheels.Sum(w => w.brakeTorque / w.radius) / body.mass * deltaTime, 0);
				speed = Math.Sign(speed) * braked;
				// The body turns by the mean steer angle for every two units it travels.
				transform.rotation = transform.rotation * Quaternion.Euler(0, wheels.Average(w => w.steerAngle) * speed * deltaTime / 2, 0);
				body.velocity = transform.forward * speed;
				transform.position = transform.position + body.velocity * deltaTime;
				foreach (WheelCollider wheel in wheels)
				{
					wheel.rpm = (float)(speed * 60 / (2 * Math.PI * wheel.radius));
				}
			}
		}
	}
}
