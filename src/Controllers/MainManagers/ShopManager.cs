/*
 * Sets up in-app purchasing. It reuses a purchase controller already in the scene, or adds one to
 * a new ShopScripts child, and then initializes it. The child object is created even when an
 * existing controller is found.
 */
using Controllers.InApps;
using UnityEngine;

namespace Controllers.MainManagers
{
  public class ShopManager : MonoBehaviour
  {
    GameManager _gameManager;

    #region Properties

    public OihInAppController InAppController { get; private set; }

    #endregion

    #region Public Methods

    public void Initialize(GameManager gameManager)
    {
      _gameManager = gameManager;

      var gameObject = new GameObject("ShopScripts");
      gameObject.transform.parent = transform;
      InAppController = FindObjectOfType<OihInAppController>();
      if (InAppController == null)
      {
        InAppController = gameObject.AddComponent<OihInAppController>();
      }
      InAppController.Init(_gameManager);
    }

    #endregion
  }
}
