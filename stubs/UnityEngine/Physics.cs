// Stand-in for the Unity engine's 2D physics, kept plain: bodies integrate their forces, gravity and
// velocity in fixed steps, hinge motors turn their bodies, and colliders are circles that the
// overlap queries test. There is no contact detection: the host delivers contacts (Host.Contact).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		internal Vector2 force;
		internal float torque, angularVelocity;

		public Vector2 velocity;
		public bool isKinematic;
		public float gravityScale = 1f;

		public void AddForce (Vector2 force) => this.force += force;
		public void AddTorque (float torque) => this.torque += torque;
	}

	/// A circle collider.
	public class Collider2D : Component
	{
		public bool enabled = true;
		public float radius = 0.5f;
	}

	public class Joint2D : Component
	{
	}

	public struct JointMotor2D
	{
		public float motorSpeed;
	}

	/// With useMotor it turns its body at motorSpeed degrees a second, positive speed clockwise.
	public class HingeJoint2D : Joint2D
	{
		public JointMotor2D motor;
		public bool useMotor;
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
	}

	public class Collision2D
	{
		public readonly GameObject gameObject;
		public readonly Rigidbody2D rigidbody;
		public readonly Vector2 relativeVelocity;
		public readonly ContactPoint2D[] contacts;

		public Collision2D (GameObject other, Vector2 relativeVelocity, Vector2 point)
		{
			gameObject = other;
			rigidbody = other.rigidbody2D;
			this.relativeVelocity = relativeVelocity;
			contacts = new[] { new ContactPoint2D { point = point } };
		}
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int (LayerMask mask) => mask.value;
		public static implicit operator LayerMask (int value) => new LayerMask { value = value };
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2 (0, -9.81f);

		/// The first enabled collider of an active object in the layer mask that the circle touches.
		public static Collider2D OverlapCircle (Vector2 point, float radius, int layerMask = -1)
		{
			foreach (GameObject g in Host.objects) {
				Collider2D c = g.GetComponent<Collider2D> ();
				if (c != null && c.enabled && g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0
					&& (point - (Vector2)g.transform.position).magnitude <= radius + c.radius) {
					return c;
				}
			}
			return null;
		}

		public static Collider2D OverlapPoint (Vector2 point, int layerMask = -1) => OverlapCircle (point, 0f, layerMask);

		internal static void Step (float dt)
		{
			foreach (GameObject g in Host.objects.ToArray ()) {
				if (!g.activeInHierarchy) {
					continue;
				}
				Transform t = g.transform;
				Rigidbody2D body = g.rigidbody2D;
				if (body != null) {
					if (!body.isKinematic) {
						body.velocity += (body.force + gravity * body.gravityScale) * dt;
						body.angularVelocity += body.torque * dt;
						t.position += (Vector3)(body.velocity * dt);
						t.localRotation = Quaternion.Euler (0, 0, body.angularVelocity * dt) * t.localRotation;
					}
					body.force = Vector2.zero;
					body.torque = 0;
				}
				HingeJoint2D hinge = g.GetComponent<HingeJoint2D> ();
				if (hinge != null && hinge.useMotor) {
					t.localRotation = Quaternion.Euler (0, 0, -hinge.motor.motorSpeed * dt) * t.localRotation;
				}
			}
		}
	}
}
