/*
 * Base for main-menu panels: each is created from a prefab by name under the first UI root, can be
 * handed a GameManager through Init's parameter dictionary, and is destroyed outright when hidden.
 */
using System.Collections.Generic;
using Controllers;
using NGUI.Scripts.UI;
using UnityEngine;

namespace UI.MainMenuControllers
{
    public class UiMenuPanel : MonoBehaviour
    {
        protected GameManager GameManager;

        /// <summary>
        /// Destroys the object of every UiMenuPanel found under the first UI root.
        /// </summary>
        public static void ClearAllPanels()
        {
            UiMenuPanel[] views = UIRoot.list[0].gameObject.GetComponentsInChildren<UiMenuPanel>();
            foreach (UiMenuPanel view in views)
            {
                Destroy(view.gameObject);
            }
        }

        public static UiMenuPanel ShowPanel(string panelName)
        {
            var panel = GameResourcesManager.AddChildFromReference(UIRoot.list[0].gameObject,panelName);
            return panel.GetComponent<UiMenuPanel>();
        }

        public virtual void Init(Dictionary<string, object> param = null)
        {
            if (param != null)
            {
                if (param.ContainsKey("GameManager"))
                {
                    GameManager = param["GameManager"] as GameManager;
                }
            }
        }

        /// <summary>
        /// Hiding destroys the object, so showing the panel again needs a new ShowPanel call.
        /// </summary>
        public virtual void Hide()
        {
            Destroy(gameObject);
        }
    }
}
