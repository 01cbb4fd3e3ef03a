// Stand-in for Unity's Transform and RectTransform: the hierarchy and plain positions (a child's
// world position is its parent's plus its local offset; rotation and scale are only kept).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentT;

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent { get { return parentT; } set { SetParent(value); } }
		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentT) return;
			Vector3 world = position;
			bool was = gameObject.activeInHierarchy;
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays) position = world;
			if (!gameObject.isAsset && gameObject.activeInHierarchy != was) Engine.ActiveChanged(gameObject, !was);
		}

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
				if (t == null) return null;
			}
			return t;
		}
		public void SetSiblingIndex(int i)
		{
			// A root transform keeps its order in this stub, whereas Unity reorders root objects
			// within the scene.
			if (parentT == null) return;
			parentT.children.Remove(this);
			parentT.children.Insert(Mathf.Clamp(i, 0, parentT.children.Count), this);
		}
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public void Translate(Vector3 v) { localPosition += v; }
		public void Rotate(Vector3 e) { localEulerAngles = localEulerAngles + e; }
	}

	public sealed class RectTransform : Transform
	{
		/// <summary>
		/// The anchored position here is just the local position's x and y, with no anchors or
		/// pivot, unlike Unity, which measures it from the anchor reference point.
		/// </summary>
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
	}
}
