// Stand-in for NGUI (NGUITools): AddChild instantiates a prefab under a parent, local transform reset, parent's layer.
using UnityEngine;

namespace NGUI.Scripts.Internal
{
	public static class NGUITools
	{
		public static GameObject AddChild(this GameObject parent, GameObject prefab)
		{
			GameObject go = Object.Instantiate(prefab);
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
			return go;
		}
	}
}
