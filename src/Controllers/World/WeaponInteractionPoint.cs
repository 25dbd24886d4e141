/*
 * Component holding a blood and a sawdust particle system for a weapon contact point, with an Emit
 * entry point keyed by a string.
 */
using System;
using UnityEngine;

namespace Controllers.World
{
	public class WeaponInteractionPoint : MonoBehaviour
	{
		public ParticleSystem BloodFxParticleGen;
		public ParticleSystem SawdustFxParticleGen;

		public void Emit(String emitType)
		{
		}
	}
}
