/*
 * Rolls a camera for a short burst, taking the amount per frame from an animation curve. Shake
 * starts a burst; each Update then steps x by 0.1, samples the curve at x times speed and rotates
 * the camera with that value as the z angle, and the burst ends once x reaches 1, after which x is
 * reset for the next call.
 */
using UnityEngine;                                                                                                                                                      
                                                                                                                                                                        
namespace Controllers.Effects                                                                                                                                           
{                                                                                                                                                                       
    public class CameraShaking : MonoBehaviour                                                                                                                          
    {                                                                                                                                                                   
                                                                                                                                                                        
        public Camera ShakedCamera;                                                                                                                                     
        public AnimationCurve Curve;                                                                                                                                    
        [Range(0f, 2f)]                                                                                                                                                 
        public float speed = 1f;                                                                                                                                        
        /// <summary>
        /// Setting this is all Shake does, and Update clears it when the burst ends.
        /// </summary>
        public bool _shake;                                                                                                                                             
        private float x;                                                                                                                                                
        private float val;                                                                                                                                              
                                                                                                        
        private void Update()
        {
            if (_shake)
            {
                // The check comes before the step, so the frame that first sees x at or above 1
                // still steps and rotates once more; the burst counts frames, not seconds, so at
                // 30 frames a second it lasts about a third of a second.
                if (x >= 1)
                {
                    _shake = false;
                }
                x += 0.1f;
                // Speed sets how far along the curve a burst reaches: with 0.5 it samples only up
                // to about 0.5, with 2 up to about 2. Each Rotate is relative to the current
                // rotation, so the angles add up frame by frame rather than following the curve as
                // an absolute angle.
                val = Curve.Evaluate(x * speed);

                ShakedCamera.transform.Rotate(0f, 0f, val);
            }
            else
            {
                // Resetting x while idle makes every Shake start from the beginning of the curve.
                x = 0;
            }
        }

        public void Shake()
        {
            _shake = true;
        }
    }
} 
