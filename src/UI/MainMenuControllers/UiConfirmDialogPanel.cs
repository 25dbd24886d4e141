/*
 * Confirmation dialog built on the warning dialog panel: its yes button invokes OnConfirm when set
 * and then destroys the dialog's game object.
 */
using System;
using System.Collections.Generic;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace UI.MainMenuControllers
{
	public class UiConfirmDialogPanel : UiWarningDialogPanel
	{
		public UiMenuButton YesButton;
		public UILabel TitleLabel;

		public Action OnConfirm;

		public override void Init(Dictionary<string, object> param = null)
		{
		    base.Init(param);
            // Assigned with =, so only this handler runs for the yes button.
            UIEventListener.Get(YesButton.gameObject).onClick = YesButtonClicked;
		}

		void YesButtonClicked(GameObject go)
		{
            if (OnConfirm != null)
            {
                OnConfirm();
            }
            // The object is destroyed after the callback, so OnConfirm runs while the dialog still
            // exists.
            Destroy(gameObject);
		}
	}
}
