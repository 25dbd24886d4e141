/*
 * Shows one day of the daily bonus: Init copies the model's gift, day and icon into the labels,
 * hooks up the claim button and draws the state. A claim marks the model Taken, records the day in
 * PlayerPrefs, credits the gift through InAppController.AddCaps, clears
 * GiveawayManager.DailyBonusAvailable and redraws.
 */
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using ThirdParty.JSON;
using UnityEngine;

namespace Controllers.GiveawaySystem
{
    public class DailyBonusItemView : MonoBehaviour
    {
        [SerializeField]
        private Color _inactiveColor;

        [SerializeField]
        private Color _activeColor;

        private DailyBonusModel _bonusDataModel;

        [SerializeField]
        private GameObject _getBonusButton;

        [SerializeField]
        private UILabel _bonusAmountLabel;

        [SerializeField]
        private UILabel _dayIdLabel;

        [SerializeField]
        private UISprite _itemCoinsIcon;

        [SerializeField]
        private UISprite _itemViewBackground;

        public void Init(DailyBonusModel model)
        {
            _bonusDataModel = model;
            _bonusAmountLabel.text = "+" + _bonusDataModel.Gift;
            _dayIdLabel.text = _bonusDataModel.Day.ToString();
            _itemCoinsIcon.spriteName = _bonusDataModel.CoinsIconName;
            UI.GameHelper.SetSpriteSizeByHeight(_itemCoinsIcon, 200, 200);
            // The handler is added on every call, so Init should run once per view, or a single
            // click would award the gift more than once.
            UIEventListener.Get(_getBonusButton).onClick += OnGetBonusClicked;
            UpdateState();
        }

        void OnGetBonusClicked (GameObject go)
        {
            _bonusDataModel.State = DailyBonusState.Taken;

            // Days are joined with "|" under "TakedDailyBonus": claiming day 1 and then day 3
            // stores "1|3", which DailyBonusModel.UpdateState later searches for the day number.
            if (PlayerPrefs.HasKey("TakedDailyBonus"))
            {
                string curentValue = PlayerPrefs.GetString("TakedDailyBonus");
                PlayerPrefs.SetString("TakedDailyBonus",curentValue + "|" + _bonusDataModel.Day);
            }
            else
            {
                PlayerPrefs.SetString("TakedDailyBonus",_bonusDataModel.Day.ToString() );
            }

            // The gift is credited without a state check; the button can only be clicked in the
            // Now state because UpdateState hides it in every other state.
            GameManager.Instance.ShopManager.InAppController.AddCaps(_bonusDataModel.Gift);
            GameManager.Instance.GiveawayManager.DailyBonusAvailable = false;
            UpdateState();
        }


        public void UpdateState()
        {
            // Only Now shows the button and the active colour; Past, Taken and Future all look the
            // same, and any unlisted state value throws.
            switch (_bonusDataModel.State)
            {
                case DailyBonusState.Past:
                    _getBonusButton.SetActive(false);
                    _itemViewBackground.color = _inactiveColor;
                    break;
                case DailyBonusState.Taken:
                    _getBonusButton.SetActive(false);
                    _itemViewBackground.color = _inactiveColor;
                    break;
                case DailyBonusState.Now:
                    _getBonusButton.SetActive(true);
                    _itemViewBackground.color = _activeColor;
                    break;
                case DailyBonusState.Future:
                    _getBonusButton.SetActive(false);
                    _itemViewBackground.color = _inactiveColor;
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }
    }
}
