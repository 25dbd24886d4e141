/*
 * Shows a rewarded video ad through Unity Ads and credits in-game money when the viewer finishes
 * it. Ads are initialized on Start, GameManager is supplied through Initialize, and PlayAd starts
 * a coroutine that waits up to about five seconds for an ad before showing it or an error panel.
 * The _tryingToStartAd flag blocks a second PlayAd while an attempt is pending. The result
 * callback pays out, warns or reports failure, and logs an analytics event for every result.
 */
using System.Collections;
using System.Collections.Generic;
using UI.MainMenuControllers;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Controllers.Shop
{
    public class RewardedVideoPlayer : MonoBehaviour
    {
        private GameManager _gameManager;
        Coroutine _playAdCoroutine;
        /// <summary>
        /// Money credited for each finished ad.
        /// </summary>
        const int MoneyToWatch = 15;
        /// <summary>
        /// Seconds PlayAd waits for an ad to become ready.
        /// </summary>
        const float WaitForAdTime = 5f;
        bool _tryingToStartAd;

        [SerializeField]
        bool testMode=false;
        [SerializeField]
        string androidGameId = "UNITY_ADS_ANDROID_GAME_ID";
        [SerializeField]
        string iosGameId = "UNITY_ADS_IOS_GAME_ID";

        void Start()
        {
            InitializeAds();
        }

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            _tryingToStartAd = false;
        }

        void InitializeAds()
        {

            // Runs only where ads are supported and not yet initialized.
            if (Advertisement.isSupported && !Advertisement.isInitialized)
            {
                var gameId = "";
                gameId = androidGameId;
                Advertisement.Initialize(gameId, testMode);
            }
        }

        public void PlayAd()
        {
            // Calls are ignored while an attempt is pending. If ads are not initialized, this call
            // only starts initialization and clears the flag, so PlayAd has to be called again
            // later.
            if (_tryingToStartAd) return;
            _tryingToStartAd = true;
            if (!Advertisement.isInitialized)
            {
                InitializeAds();
                _tryingToStartAd = false;
            }
            else
            {
                _playAdCoroutine = StartCoroutine(PlayAdCoroutine());
            }
        }

        /// <summary>
        /// Cancels the waiting coroutine, if any, and releases the flag so PlayAd can start again.
        /// </summary>
        public void StopAd()
        {
            if (_playAdCoroutine != null)
            {
                StopCoroutine(_playAdCoroutine);
            }
            _tryingToStartAd = false;
        }

        IEnumerator PlayAdCoroutine()
        {
            var timer = 0f;
            // Polls every 0.1 s and counts waited time by the step rather than by real time, so it
            // gives up after about 50 polls.
            while (!Advertisement.IsReady() && timer<WaitForAdTime)
            {
                timer += 0.1f;
                yield return new WaitForSeconds(0.1f);
            }
            if (Advertisement.IsReady())
            {
                ShowOptions options = new ShowOptions();
                options.resultCallback = VideoAdPlayerHandleShowResult;
                Advertisement.Show(options);
            }
            else
            {
                ShowErrorWindow();
            }
            // The flag is cleared once the ad is shown or the error panel opens, without waiting
            // for the result callback.
            _tryingToStartAd = false;
        }

        void ShowErrorWindow()
        {
            var warningWindow =UiMenuPanel.ShowPanel("WarningDialogPanel") as UiWarningDialogPanel;
            warningWindow.Init(new Dictionary<string, object> { { "text", "ui-ads_not_available" } });
        }

        void VideoAdPlayerHandleShowResult(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    // Reads the balance, adds 15 and writes the new total together with the amount
                    // added; for example, 100 becomes 115.
                    var money = _gameManager.GameMoney.GetMoneyAmount();
                    
                    money = money + MoneyToWatch;
                    _gameManager.GameMoney.WriteMoney(money, MoneyToWatch);
                    break;
                case ShowResult.Skipped:
                    var warningWindow =
                        UiMenuPanel.ShowPanel("WarningDialogPanel") as UiWarningDialogPanel;
                    warningWindow.Init(new Dictionary<string, object> { { "text", "ui-ad_was_skipped" } });
                    Debug.Log("The ad was skipped before reaching the end.");
                    break;
                case ShowResult.Failed:
                    ShowErrorWindow();
                    Debug.LogError("The ad failed to be shown.");
                    break;
            }
            _gameManager.DataManager.Analytics.LogEvent("Watch video", "Watch video", "Watch video",1);
        }
    }
}
