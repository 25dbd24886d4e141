/*
 * Sets up the achievement and rating controllers found on the same object and signs the local user
 * into the platform social service. After sign-in succeeds, the user id is sent to the network
 * service, each stored rating is pushed again, and IsInitialized becomes true.
 */
using Models;
using UI;
using UI.SocialService;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Controllers
{
    public class SocialManager : MonoBehaviour
    {
        public AchievementsController AchievementsController;
        public RatingsController RatingsController;
        private GameManager _gameManager;
        /// <summary>
        /// Set only by the sign-in callback, so it stays false when the user was already signed in
        /// or sign-in fails.
        /// </summary>
        public bool IsInitialized { get; set; }

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            // Both controllers must be components on this GameObject. They are initialized before
            // sign-in starts, so they are ready when the callback uses RatingsController.
            RatingsController = gameObject.GetComponent<RatingsController>();
            RatingsController.Init(gameManager);
            AchievementsController = gameObject.GetComponent<AchievementsController>();
            AchievementsController.Init(gameManager);
            if (!Social.localUser.authenticated)
            {
                Social.localUser.Authenticate((bool success) =>
                {
                    if (success)
                    {
                        _gameManager.NetworkService.SaveUserId(Social.localUser.id);
                        foreach (var rating in RatingsController.DeserializeRatingsToDict())
                        {
                            RatingsController.UpdateRating(rating.Key, rating.Value);
                        }
                        IsInitialized = true;
                    }
                });
            }
        }
    }
}
