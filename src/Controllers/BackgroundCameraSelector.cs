/*
 * Main menu background: of the background cameras placed in the menu scene, Initialize leaves one,
 * chosen at random, active and turns the others off.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Controllers
{
    public class BackgroundCameraSelector : MonoBehaviour
    {
        public List<GameObject> BackgroundCameras = new List<GameObject>();

        public void Initialize()
        {
            int selected = Random.Range(0, BackgroundCameras.Count);
            for (int i = 0; i < BackgroundCameras.Count; i++)
            {
                BackgroundCameras[i].SetActive(i == selected);
            }
        }
    }
}
