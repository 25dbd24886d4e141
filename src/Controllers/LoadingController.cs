/*
 * Runs startup as a finite-state machine. Each state creates one manager on the GameManager,
 * initializes it with that GameManager and moves on. The order is data, models data, multiplayer,
 * shop, level, sound and giveaway managers, and the loader progress bar steps to 0.85, 0.9 and
 * 0.95 along the way. Leaving the giveaway state switches to the core scene and loads the main
 * menu.
 */
using Controllers.MainManagers;
using Controllers.MainManagers.EventManager;
using Controllers.MainManagers.EventManager.Events;
using Controllers.ModelsManager;
using Tools.FiniteStateMachine;
using UnityEngine;

namespace Controllers
{
    /// <summary>
    /// Holds the GameManager that every state reads through StateParams.
    /// </summary>
    public class LoadingControllerSharedParams
    {
        public GameManager GameManager;
    }

    public class LoadingController : FiniteStateMachine<LoadingControllerSharedParams>
    {
        public LoadingController() {
        }

        /// <summary>
        /// The GameManager must be stored before the first transition, because the first state
        /// reads it in Enter.
        /// </summary>
        public void Activate(GameManager gameManager) {
            Debug.Log("Activate LoadingController...");

            StateParams.GameManager = gameManager;

            GoTo<LoadingDataManagerState>();
        }

        private class LoadingDataManagerState : State<LoadingControllerSharedParams>
        {
            /// <summary>
            /// Runs first, so DataManager.Initialize sets up settings and the offset that LockedInt
            /// uses before models data and the later managers are built.
            /// </summary>
            public override void Enter() {
                var gameManager = StateParams.GameManager;

                gameManager.DataManager = gameManager.gameObject.AddComponent<DataManager>();
                gameManager.DataManager.Initialize(gameManager);

                GoTo<LoadingModelsData>();
            }
        }

        public class LoadingModelsData : State<LoadingControllerSharedParams>
        {
            public override void Enter() {
                var gameManager = StateParams.GameManager;

                gameManager.ModelsData = new ModelsData();
                gameManager.ModelsData.Initialize(gameManager);

                // Expects DisplayManager and its loader screen to exist already, since none of
                // these states creates them.
                gameManager.DisplayManager.LoaderScreen.SetProgressBarFillAmount(0.85f);

                GoTo<LoadingMultiplayerManager>();
            }
        }

        private class LoadingMultiplayerManager : State<LoadingControllerSharedParams>
        {
            public override void Enter() {
                var gameManager = StateParams.GameManager;

                gameManager.MultiplayerManager = gameManager.gameObject.AddComponent<MultiplayerManager>();
                gameManager.MultiplayerManager.Initialize(gameManager);

                GoTo<LoadingShopManager>();
            }
        }

        private class LoadingShopManager : State<LoadingControllerSharedParams>
        {
            public override void Enter() {
                var gameManager = StateParams.GameManager;

                gameManager.ShopManager = gameManager.gameObject.AddComponent<ShopManager>();
                gameManager.ShopManager.Initialize(gameManager);

                gameManager.DisplayManager.LoaderScreen.SetProgressBarFillAmount(0.9f);

                GoTo<LoadingLevelManager>();
            }
        }

        private class LoadingLevelManager : State<LoadingControllerSharedParams>
        {
            public override void Enter() {
                var gameManager = StateParams.GameManager;

                gameManager.LevelManager = gameManager.gameObject.AddComponent<LevelManager>();
                gameManager.LevelManager.Initialize(gameManager);

                GoTo<LoadingSoundManager>();
            }
        }

        private class LoadingSoundManager : State<LoadingControllerSharedParams>
        {
            public override void Enter() {
                var gameManager = StateParams.GameManager;

                gameManager.SoundManager = gameManager.gameObject.AddComponent<SoundManager>();
                gameManager.SoundManager.Initialize(gameManager);

                GoTo<LoadingGiveawayManager>();
            }
        }

        private class LoadingGiveawayManager : State<LoadingControllerSharedParams>
        {
            public override void Enter() {
                var gameManager = StateParams.GameManager;

                // Unlike the other managers, this one is a plain object rather than a component,
                // and the daily bonus check runs right after it is created.
                gameManager.GiveawayManager = new Controllers.GiveawaySystem.GiveawayManager(gameManager);
                gameManager.GiveawayManager.CheckDailyBonus();

                gameManager.DisplayManager.LoaderScreen.SetProgressBarFillAmount(0.95f);

                GoTo<ZeroState>();
            }

            /// <summary>
            /// Runs when this state is left for ZeroState, so the core-scene state and the main
            /// menu load come after every manager above exists.
            /// </summary>
            public override void Exit() {
                var gameManager = StateParams.GameManager;

                gameManager.CurrentGameState = GameState.CoreScene;
                gameManager.LoadMainMenu();
            }
        }
    }
}
