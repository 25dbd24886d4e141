/*
 * Turns a light object on and off and tracks its state in IsOn. The light is off after Awake, and
 * LightOn and LightOff do nothing when the light is already in the requested state.
 */
using UnityEngine;

namespace Controllers.Mechanics
{
  public class LampController : MonoBehaviour
  {
    public Light LightObject;

    #region Properties

    public bool IsOn { get; set; }

    #endregion

    #region Unity Lifecycle

    void Awake()
    {
      if (LightObject.gameObject.activeSelf)
      {
        LightObject.gameObject.SetActive(false);
      }

      IsOn = false;
    }

    #endregion

    #region Public Methods

    public void LightOn()
    {
      if (IsOn)
      {
        return;
      }

      LightObject.gameObject.SetActive(true);
      IsOn = true;
    }

    public void LightOff()
    {
      if (!IsOn)
      {
        return;
      }

      LightObject.gameObject.SetActive(false);
      IsOn = false;
    }


    #endregion
  }
}
