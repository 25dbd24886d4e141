using UnityEngine;

namespace Controllers.Effects
{
    /// <summary>
    /// The bullet hit effects component that EffectsController holds; nothing calls into it.
    /// </summary>
    public class BulletHitController : MonoBehaviour
    {
    }
}
