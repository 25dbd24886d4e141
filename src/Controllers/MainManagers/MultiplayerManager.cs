/*
 * Creates a child object holding the main multiplayer controller and initializes the controller
 * with the game manager. Each Initialize call adds another such child and replaces the stored
 * controller.
 */
using Controllers.Multiplayer;
using UnityEngine;

namespace Controllers.MainManagers
{
  public class MultiplayerManager : MonoBehaviour
  {
    GameManager _gameManager;

    GameObject _mpScriptsGo;

    #region Properties

    public MainMultiplayerController MainMultiplayerController { get; private set; }

    #endregion

    #region Public Methods
    #region Start

    public void Initialize(GameManager gameManager)
    {
      _gameManager = gameManager;

      _mpScriptsGo = new GameObject("MultiplayerScripts");
      _mpScriptsGo.transform.parent = transform;
      MainMultiplayerController = _mpScriptsGo.AddComponent<MainMultiplayerController>();
      MainMultiplayerController.Init(_gameManager);
    }

    #endregion

    #endregion
  }
}
