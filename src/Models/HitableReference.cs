/*
 * Unity component whose serialized HitableObject field links this object to another GameObject.
 */
using Controllers;
using DG.Tweening;
using Models;
using UnityEngine;
using Controllers.World.Base;

namespace Models
{
    public class HitableReference : MonoBehaviour
    {
        public GameObject HitableObject;
    }
}
