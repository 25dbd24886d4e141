/*
 * Spins the object about its y axis at 100 degrees per second, starting from the rotation it had
 * at Start.
 */
using UnityEngine;

namespace ThirdParty.Reporter.Test
{
    public class Rotate: MonoBehaviour
    {
        private Vector3 angle;
        // Use this for initialization
        void Start ()
        {
            angle = transform.eulerAngles;
        
        }
    
        // Update is called once per frame
        void Update ()
        {
            angle.y += Time.deltaTime * 100;
            transform.eulerAngles = angle;
        }
    }
}
