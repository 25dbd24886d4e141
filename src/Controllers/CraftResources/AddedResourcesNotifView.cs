/*
 * Shows a pop-up for resources added to the inventory. Init fills in the icon, the localized name
 * and a "+amount" label, then starts a coroutine that slides the widget down and fades it out,
 * after which Finished turns true.
 */
using System.Collections;
using Models.Items;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace Controllers.CraftResources
{
    public class AddedResourcesNotifView : MonoBehaviour
    {
        public UIWidget MainWidget;
        public UISprite IconSprite;
        public UILabel NameLabel;
        public UILabel AmountLabel;

        private Coroutine _showCoroutine;
        public bool Finished { get; set; }

        public void Init(ItemBase itemAdded, int amountAdded)
        {
            IconSprite.spriteName = itemAdded.Icon;
            NameLabel.text = Localization.Get(itemAdded.LocalizedName);
            AmountLabel.text = "+" + amountAdded + " ";
            StartCoroutine(ShowCoroutine());
        }

        private IEnumerator ShowCoroutine()
        {
            var widgetTransform = MainWidget.transform;
            MainWidget.alpha = 1f;
            var pos = Vector3.zero;
            var timer = 0f;
            // Phase one lasts 0.5 s at 50 units per second, so y goes from 0 to about -25.
            while (timer < 0.5f)
            {
                timer += Time.deltaTime;
                pos.y = - timer * 50;
                widgetTransform.localPosition = pos;

                yield return new WaitForEndOfFrame();
            }

            // Phase two counts the same timer back to zero, so y moves on from -25 to -50 in
            // another 0.5 s.
            while (timer > 0f)
            {
                timer -= Time.deltaTime;
                pos.y = -25 - (0.5f - timer) * 50;
                widgetTransform.localPosition = pos;
                yield return new WaitForEndOfFrame();
            }

            timer = 1f;
            // Phase three lasts 1 s, moving y from -50 to -100 while alpha falls with the timer
            // from 1 to 0; the assignment after the loop sets alpha to exactly 0 after the last
            // frame overshoots.
            while (timer > 0f)
            {
                timer -= Time.deltaTime;
                pos.y = -50 - (1f - timer) * 50;
                widgetTransform.localPosition = pos;
                MainWidget.alpha = timer;

                yield return new WaitForEndOfFrame();
            }

            MainWidget.alpha = 0f;
            Finished = true;
        }

        private void OnDestroy()
        {
            if (_showCoroutine != null)
            {
                StopCoroutine(ShowCoroutine());
            }
        }
    }
}
