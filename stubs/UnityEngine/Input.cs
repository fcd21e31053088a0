// Stand-in for the Unity engine's time, touch input, camera and 2D ray casts. Headless: a touch is a
// point the player sets for one frame, and a ray cast finds the collider box that holds it. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal static float s_Time;

		public static float timeScale = 1f;

		public static float deltaTime
		{
			get { return Player.FRAME_LENGTH * timeScale; }
		}
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		private static Touch[] s_Touches = new Touch[0];

		internal static void SetTouch(Vector3? position)
		{
			s_Touches = position.HasValue ? new Touch[] { new Touch { phase = TouchPhase.Began, position = position.Value } } : new Touch[0];
		}

		public static int touchCount
		{
			get { return s_Touches.Length; }
		}

		public static Touch[] touches
		{
			get { return (Touch[]) s_Touches.Clone(); }
		}

		public static Touch GetTouch(int index)
		{
			return s_Touches[index];
		}

		/// <summary>
		/// Follows the first touch, as Unity maps it.
		/// </summary>
		public static Vector3 mousePosition
		{
			get { return s_Touches.Length > 0 ? s_Touches[0].position : Vector2.zero; }
		}
	}

	public sealed class Camera
	{
		private static readonly Camera s_Main = new Camera();

		public static Camera main
		{
			get { return s_Main; }
		}

		/// <summary>
		/// Screen and world share one space here.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return position;
		}
	}

	public class Collider2D : Behaviour
	{
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public static class Physics2D
	{
		/// <summary>
		/// Finds the enabled box collider, active in the scene, whose box at its world position holds
		/// the origin; the direction is not used (the game casts with zero).
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			RaycastHit2D hit = new RaycastHit2D();
			List<GameObject> open = new List<GameObject>(Player.s_Roots);
			while (open.Count > 0 && hit.collider == null)
			{
				GameObject go = open[0];
				open.RemoveAt(0);
				if (!go.activeSelf)
				{
					continue;
				}
				BoxCollider2D box = go.GetComponent<BoxCollider2D>();
				Vector3 center = go.transform.position;
				if (box != null && box.enabled && System.Math.Abs(origin.x - center.x) <= box.size.x / 2f && System.Math.Abs(origin.y - center.y) <= box.size.y / 2f)
				{
					hit.collider = box;
				}
				foreach (Transform child in go.transform)
				{
					open.Add(child.gameObject);
				}
			}
			return hit;
		}
	}

	public sealed class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity;

		/// <summary>
		/// No physics is simulated: a force only changes the velocity, as one frame of it would.
		/// </summary>
		public void AddForce(Vector3 force)
		{
			if (!isKinematic)
			{
				velocity = velocity + force * Time.deltaTime;
			}
		}
	}
}
