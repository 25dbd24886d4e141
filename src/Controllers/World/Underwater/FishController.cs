/*
 * A fish that, while marked busy by the spawner, swims in straight segments between random points
 * and otherwise sits at the origin. Each segment takes a random horizontal direction and a 5 to 10
 * unit length, shortened before any obstacle and reversed if its end lies within 1.5 units of
 * something below. Hits lower its health; once health drops below zero the fish stops, rolls on
 * its side and becomes a world item of one raw fish.
 */
using Controllers.World.Base;
using Models;
using Models.Items;
using Models.MultiplayerWorld;
using Models.PlayerItems.ItemControllers;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Controllers.World.Underwater
{
	public class FishController : MonoBehaviour, IHitable
	{
		private PlayerViewController _pvc;
		private Transform _cachedTransform;
		private bool _isBusy;
		private Vector3 _targetPoint;
		private Vector3 _startPoint;
		private Vector3 _travelDirection;
		private float _travelTime;
		private float _travelTimeFull;
		private float _travelSpeed;
		private float _interPoint;
		private float _travelRange;
		private float _fishHp;

		public float SqrDistToFishingRod { get; set; }
		public bool IsDead { get; set; }
		public bool NeedToBeFree { get; set; }
	
	
		public void Initialize(GameManager gameManager)
		{
			_pvc = gameManager.LevelManager.Player;
			_cachedTransform = transform;
			GetComponent<Animation>().Play();
			// Starting at 1 makes the first busy frame plan a new segment.
			_interPoint = 1;
			_travelSpeed = 1.5f;
			_fishHp = 8f;
		}

		public bool IsFarFromPlayer()
		{
			return (_pvc.CachedTransform.position - _cachedTransform.position).sqrMagnitude > 900f;
		}

		public void SetBusy(bool isBusy)
		{
			_isBusy = isBusy;
		}

		public void Hit(ItemBase weapon, float damageCoeff)
		{
			_fishHp -= weapon.DamagePoints * damageCoeff;
			// Health starts at 8, so with 4 damage per hit the fish reaches 0 after two hits and
			// dies on the third.
			if (_fishHp < 0 && !IsDead)
			{
				OnDeath();
			}
		}

		public MaterialType GetMaterialType()
		{
			return MaterialType.Meat;
		}
	

		private void Update()
		{
			if (IsDead)
			{
				return;
			}

			if (_fishHp < 0 && !IsDead)
			{
				OnDeath();
				return;
			}

			if (_isBusy)
			{
				if (_interPoint >= 1)
				{
					RecalculateMovement();
				}
				else
				{
					_travelTime += Time.deltaTime;
					// Segment progress from 0 to 1; a 6 unit segment at speed 1.5 takes 4 seconds.
					_interPoint = _travelTime/_travelTimeFull;
					_cachedTransform.position = Vector3.Lerp(_startPoint, _targetPoint, _interPoint);
				}
			
				RecalculateDistToFishingRod();
			}
			else
			{
				_cachedTransform.position = Vector3.zero;
			}
		}

		private void RecalculateDistToFishingRod()
		{
			var fishingRod = _pvc.PlayerEquipmentController.GetCurrentItemController () as RaftFishingRodController;
			if (fishingRod != null) {
				SqrDistToFishingRod = (fishingRod.PrevInWaterPos - _cachedTransform.position).sqrMagnitude;
			} else {
				// Without a rod equipped the value is a fixed 1000, below the spawner's 10000
				// threshold.
				SqrDistToFishingRod = 1000;
			}
		}

		
		private void RecalculateMovement()
		{
			_startPoint = _cachedTransform.position;
			CalculateTargetPoint(Vector3.zero);
			if (!IsAcceptableDepth(_targetPoint))
			{
				// The reversed direction is not depth-checked again.
				CalculateTargetPoint(GetNewDirection(_travelDirection));
			}
			_interPoint = 0;
			_travelTime = 0;
			_travelTimeFull = _travelRange / _travelSpeed;
			_cachedTransform.forward = _travelDirection;
		}

		private void CalculateTargetPoint(Vector3 direction)
		{
			if (direction == Vector3.zero)
			{
				direction = new Vector3(Random.Range(-1.0f, 1.0f), 0, Random.Range(-1.0f, 1.0f)).normalized;
			}
			_travelDirection = direction;
			Ray forwardRay = new Ray(_startPoint, direction);
			_travelRange = Random.Range(5f, 10f);
			RaycastHit hit;
			if (Physics.Raycast(forwardRay, out hit, _travelRange))
			{
				// Stops 0.2 units before the obstacle, never below zero length.
				_travelRange = Mathf.Max((hit.point - _startPoint).magnitude - 0.2f, 0f);
			}
			_targetPoint = _startPoint + direction * _travelRange;
		}
	
		private bool IsAcceptableDepth(Vector3 pos)
		{
			Ray ray = new Ray(pos, Vector3.down);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, 1.5f))
			{
				// Any collider within 1.5 units below makes the point too shallow.
				return false;
			}
			return true;
		}
	
		private Vector3 GetNewDirection(Vector3 currDir)
		{
			currDir.x = -currDir.x;
			currDir.z = -currDir.z;
			return currDir;
		}

		void OnDeath()
		{
			GetComponent<Animation>().Stop();
			var currLEA = _cachedTransform.localEulerAngles;
			currLEA.z = 90;
			_cachedTransform.localEulerAngles = currLEA;
			var worldItem = gameObject.AddComponent<WorldItem>();
			// The fish stays where it died and registers itself as a pickable world item.
			worldItem.Init(_pvc.GameManager, FactoryManager.ItemHolderFactory.GetItem("raw_fish", 1));
			WorldObjectsPool.AddWorldItem(worldItem);
			IsDead = true;
		}
	}
}
