// Stand-in for NGUI (UILocalize): puts the localised text of its key into the label on its object, at start and again
// whenever the language changes.
using NGUI.Scripts.Internal;
using UnityEngine;

namespace NGUI.Scripts.UI
{
	public class UILocalize : MonoBehaviour
	{
		public string key;

		private void Start()
		{
			OnLocalize();
		}

		internal void OnLocalize()
		{
			GetComponent<UILabel>().text = Localization.Get(key);
		}
	}
}
