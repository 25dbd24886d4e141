// Stand-in for Unity's Transform (UnityEngine): the hierarchy (parent, children, Find) and local and world position,
// rotation and scale, with the point and direction conversions between them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Each transform stores only its local position, rotation and scale, its parent and its
	/// Children list. Every world value (position, rotation, lossyScale and the direction vectors)
	/// is recomputed by walking up the parent chain, and setting one converts it back into local
	/// space through the parent. SetParent moves the transform between Children lists and keeps the
	/// world pose if asked; an axis where the parent's scale is zero is left undivided. It then
	/// calls ActivationChanged on each object in the subtree whose activeInHierarchy flipped.
	/// FindPath walks a slash-separated path one child level at a time, while FindByName searches
	/// depth-first and skips inactive branches.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> Children = new List<Transform>();

		private Transform _parent;

		public Vector3 localPosition { get; set; }

		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get { return _parent == null ? this : _parent.root; }
		}

		public int childCount
		{
			get { return Children.Count; }
		}

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public void SetParent(Transform newParent)
		{
			SetParent(newParent, true);
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == _parent)
			{
				return;
			}

			var wasActive = gameObject.Subtree().FindAll(go => go.activeInHierarchy);
			var worldPosition = position;
			var worldRotation = rotation;
			var worldScale = lossyScale;
			_parent?.Children.Remove(this);
			_parent = newParent;
			_parent?.Children.Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				var parentScale = _parent == null ? Vector3.one : _parent.lossyScale;
				localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
			}

			foreach (var go in gameObject.Subtree())
			{
				if (go.activeInHierarchy != wasActive.Contains(go))
				{
					go.ActivationChanged(go.activeInHierarchy);
				}
			}
		}

		private static float Divide(float a, float b)
		{
			return b == 0f ? a : a / b;
		}

		public Transform GetChild(int index)
		{
			return Children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return Children.ToArray().GetEnumerator();
		}

		public Transform Find(string name)
		{
			return FindPath(name, false);
		}

		internal Transform FindPath(string path, bool includeSelf)
		{
			var parts = path.Trim('/').Split('/');
			var current = this;
			int start = 0;
			if (includeSelf)
			{
				if (name != parts[0])
				{
					return null;
				}

				start = 1;
			}

			for (int i = start; i < parts.Length && current != null; i++)
			{
				Transform next = null;
				foreach (var child in current.Children)
				{
					if (child.name == parts[i])
					{
						next = child;
						break;
					}
				}

				current = next;
			}

			return current;
		}

		internal Transform FindByName(string name)
		{
			if (!gameObject.activeInHierarchy)
			{
				return null;
			}

			if (this.name == name)
			{
				return this;
			}

			foreach (var child in Children)
			{
				var found = child.FindByName(name);
				if (found != null)
				{
					return found;
				}
			}

			return null;
		}

		public bool IsChildOf(Transform other)
		{
			for (var t = this; t != null; t = t._parent)
			{
				if (t == other)
				{
					return true;
				}
			}

			return false;
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			var local = localPosition + localRotation * Vector3.Scale(localScale, point);
			return _parent == null ? local : _parent.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			var inParent = _parent == null ? point : _parent.InverseTransformPoint(point);
			var unrotated = Quaternion.Inverse(localRotation) * (inParent - localPosition);
			return new Vector3(Divide(unrotated.x, localScale.x), Divide(unrotated.y, localScale.y), Divide(unrotated.z, localScale.z));
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public void Rotate(Vector3 eulers)
		{
			localRotation = localRotation * Quaternion.Euler(eulers);
		}

		public void Rotate(float x, float y, float z)
		{
			Rotate(new Vector3(x, y, z));
		}

		public void Rotate(Vector3 axis, float angle)
		{
			localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position);
		}

		public void LookAt(Vector3 worldPosition)
		{
			var direction = worldPosition - position;
			if (direction != Vector3.zero)
			{
				rotation = Quaternion.LookRotation(direction);
			}
		}
	}
}
