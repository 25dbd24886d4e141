/*
 * Hands controller that adds nothing and uses the base behaviour as it is.
 */
using UnityEngine;

namespace Models.PlayerItems.HandsControllers
{
    public class NoHandsController : BaseHandsController
    {
    }
}
