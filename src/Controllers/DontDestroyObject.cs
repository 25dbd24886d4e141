/*
 * Keeps the object this is attached to alive across scene loads.
 */
using UnityEngine;

namespace Controllers
{
    public class DontDestroyObject : MonoBehaviour
    {
        private void Awake()
        {
            DontDestroyOnLoad(transform.gameObject);
        }
    }
}
