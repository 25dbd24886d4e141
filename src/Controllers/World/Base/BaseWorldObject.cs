/*
 * Base for world objects that stores the GameManager passed to Init so subclasses can use it.
 */
using UnityEngine;

namespace Controllers.World.Base
{
    public class BaseWorldObject : MonoBehaviour, IInitializable
    {
        protected GameManager GameManager;

        public virtual void Init(GameManager gameManager)
        {
            GameManager = gameManager;
        }
    }
}
