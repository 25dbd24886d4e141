/*
 * Scene marker for the raft pieces that a new game starts with: its child ConstructionObjects are
 * rebuilt as real constructions by LevelManager, which then destroys this object.
 */
using UnityEngine;

namespace Models.MapConstructions
{
    public class PrePlacedConstructions : MonoBehaviour
    {
    }
}
