/*
 * On start, resizes a UISprite on the same object to its pixel-perfect size, if one exists.
 */
using NGUI.Scripts.UI;
using UnityEngine;

namespace UI
{
    public class MakePixelPerfect : MonoBehaviour
    {
        void Start()
        {
            var sprite = gameObject.GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.MakePixelPerfect();
            }
        }
    }
}
