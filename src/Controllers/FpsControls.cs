/*
 * Drives first-person movement and looking through a CharacterController, using touches or the
 * mouse treated as a single touch. Each Update turns input into LeftFingerInput (the movement
 * stick) and RightFingerInput (the look delta). It then turns the look input into yaw and pitch,
 * or into an auto-aim view at a nearby animal, and picks walking or swimming to build
 * MoveDirection. Finally it adds the jump and fall velocity, moves the controller, adds the
 * distance to the player's walk total and plays step sounds. Initialize must be called first,
 * because Update uses the components it fetches, and setting Locked stops all of this.
 */
using Models;
using UI.HUD;
using UnityEngine;

using UI;

namespace Controllers
{
	public class FpsControls : MonoBehaviour
	{
		public CharacterController CharacterContr { get; private set; }

		public bool PcControlsMode { get; set; }

		public bool Locked { get; set; }

		public bool RunMode { get; set; }

		public bool Jump { get; set; }

		public bool UnderWaterMode { get; set; }

		public bool InWaterMode { get; set; }

		private Transform _cachedTransform;

		public Transform CameraPivot;

		[HideInInspector]
		public Vector3 MoveDirection = Vector3.zero;

		[HideInInspector]
		public Vector2 LeftFingerCenter;

		[HideInInspector]
		public Vector2 RightFingerCenter;

		[HideInInspector]
		public Vector2 LeftFingerInput;

		[HideInInspector]
		public Vector2 RightFingerInput;

		[HideInInspector]
		public float RotationX;

		[HideInInspector]
		public float RotationY;

		public float Speed { get; set; }

		public float SensivityMult { get; set; }

		private PlayerViewController _playerViewController;

		private const float MoveTouchSensInPixels = 0;

		private const float InchesPerFullRotation = 3f;

		private const float FullRotationValue = 60f;

		private const float RotationSpeedMultiplier = 7f;

		private const float MoveSpeedMultiplier = 10f;

		private const float JumpSpeed = 15;

		private const int MinimumY = -50;

		private const int MaximumY = 50;

		/// <summary>
		/// Yaw at Initialize, to which RotationX is added as an offset.
		/// </summary>
		private float _originalRotation = 0.0f;

		/// <summary>
		/// Drag distance in pixels that counts as an input of 1, which is three inches of screen.
		/// At 320 dpi this is 960 pixels, so a 96-pixel drag gives 0.1.
		/// </summary>
		private float _pixelsPerFullRotation;

		/// <summary>
		/// -1 means no finger is assigned to that side.
		/// </summary>
		private int _rightFingerId = -1;

		private int _leftFingerId = -1;

		private float _stepSoundTime;

		private JoystickView _joystickLeftView;

		private Vector2 _leftStickDelta;

		private Vector2 _rightStickDelta;

		private Vector3 _currentMousePos;

		private Vector3 _prevMousePos;

		/// <summary>
		/// Jump and fall velocity, kept across frames and added to MoveDirection in Update; its y
		/// grows more negative while airborne.
		/// </summary>
		private Vector3 _velocityJ = new Vector3(0, 0, 0);

		Vector3 _manualViewVector;

		bool _jumpEnabled = true;

		bool _isSwimming = false;

		GameObject _skyCamera;

		bool _emulateTouches = true;


		public void Initialize()
		{
			PcControlsMode = false;
			Locked = false;
			RunMode = false;
			Jump = false;
			UnderWaterMode = false;
			InWaterMode = false;

			Jump = false;

			Speed = 4;
			SensivityMult = 0;

			CharacterContr = GetComponent<CharacterController>();
			_playerViewController = GetComponent<PlayerViewController>();
			_cachedTransform = transform;
			_originalRotation = _cachedTransform.rotation.eulerAngles.y;
			_pixelsPerFullRotation = InchesPerFullRotation * Screen.dpi;

			_prevMousePos = Input.mousePosition;
			_currentMousePos = Input.mousePosition;
		}

		private void Update()
		{
			if (Locked)
				return;

			if (!PcControlsMode)
				ProcessTouches();
			else if (_emulateTouches)
				EmulateProcessTouches();

			// RunMode forces full forward input regardless of touches.
			if (RunMode)
				LeftFingerInput = new Vector2(0, 1);

			SetCurrentRotation();

			CheckSwimMode();

			if (!_isSwimming)
				MovePlayer();
			else
				MovePlayerInWater();
			


			MoveDirection += _velocityJ;

			var mov = MoveDirection * Time.smoothDeltaTime;

			CharacterContr.Move(mov);

			// Counts the whole frame displacement, including the gravity and jump parts.
			_playerViewController.PlayerWalked += mov.magnitude;

			PlayMoveSounds();

			// Jump is a one-frame request and must be set again for another jump.
			Jump = false;
		}

		/// <summary>
		/// The mouse acts as a single finger with id 1: a press on the left half of the screen
		/// starts the movement stick, and a press on the right half starts the look input.
		/// </summary>
		private void EmulateProcessTouches()
		{
			if (Input.GetMouseButtonDown(0))
			{
				_playerViewController.TouchItemPicker.Touched(Input.mousePosition);

				if (Input.mousePosition.x < Screen.width / 2.0f)
				{
					_leftFingerId = 1;
					LeftFingerCenter = Input.mousePosition;
				}
				else
				{
					_rightFingerId = 1;
					RightFingerCenter = Input.mousePosition;
				}
			}
			else if (Input.GetMouseButton(0))
			{
				if (_leftFingerId != -1)
				{
					if (!RunMode)
					{
						// Movement is the offset from where the press began, so holding the
						// pointer still keeps the player moving.
						_leftStickDelta = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - LeftFingerCenter;
						LeftFingerInput = _leftStickDelta / _pixelsPerFullRotation;
					}
					else
						LeftFingerInput = new Vector2(0, 1);
				}

				if (_rightFingerId != -1)
				{
					_rightStickDelta = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - RightFingerCenter;
					if (_rightStickDelta.sqrMagnitude > 0f)
						RightFingerInput = _rightStickDelta / _pixelsPerFullRotation;
					else
						RightFingerInput = Vector2.zero;
					// Look input is measured from the previous frame's position, so it is a
					// per-frame delta that drops to zero when the pointer stops.
					RightFingerCenter = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
				}
			}
			else if (!Input.GetMouseButton(0))
			{
				if (_leftFingerId != -1)
				{
					_leftFingerId = -1;
					LeftFingerInput = new Vector2(0, 0);
				}

				if (_rightFingerId != -1)
				{
					_rightFingerId = -1;
					RightFingerInput = new Vector2(0, 0);
				}
			}
		}

		private void ProcessTouches()
		{

			var touches = Input.touches;

			foreach (var touch in touches)
			{
				if (touch.phase == TouchPhase.Began)
				{
					_playerViewController.TouchItemPicker.Touched(touch.position);

					if (_joystickLeftView == null)
						_joystickLeftView = _playerViewController.Interface.MainHud.JoystickView;

					// The left half of the screen drives movement and the on-screen joystick, and
					// the right half drives looking. A new touch on a side replaces the finger
					// tracked there.
					if (touch.position.x < Screen.width / 2f)
					{
						_leftFingerId = touch.fingerId;
						LeftFingerCenter = touch.position;

						_joystickLeftView.OnJoystickStart(LeftFingerCenter);
					}
					else
					{
						_rightFingerId = touch.fingerId;
						RightFingerCenter = touch.position;
					}
				}
				else if (touch.phase == TouchPhase.Moved)
				{
					if (touch.fingerId == _leftFingerId)
					{
						if (!RunMode)
						{
							_leftStickDelta = touch.position - LeftFingerCenter;
							LeftFingerInput = _leftStickDelta / _pixelsPerFullRotation;

							_joystickLeftView.OnJoystickMove(_leftStickDelta);
						}
						else
							LeftFingerInput = new Vector2(0, 1);
					}

					if (touch.fingerId == _rightFingerId)
					{
						_rightStickDelta = touch.position - RightFingerCenter;
						if (_rightStickDelta.sqrMagnitude > 0f)
							RightFingerInput = _rightStickDelta / _pixelsPerFullRotation;
						else
							RightFingerInput = Vector2.zero;
						RightFingerCenter = touch.position;
					}
				}
				else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				{
					if (touch.fingerId == _leftFingerId)
					{
						_leftFingerId = -1;
						LeftFingerInput = Vector2.zero;

						_joystickLeftView.OnJoystickMove(LeftFingerInput);
					}
					if (touch.fingerId == _rightFingerId)
					{
						_rightFingerId = -1;
						RightFingerInput = Vector2.zero;
					}
				}
			}
		}

		private void SetCurrentRotation()
		{
			// Mouse-look path: half a degree per pixel moved, with no button needed.
			if (PcControlsMode && !_emulateTouches)
			{
				_currentMousePos = Input.mousePosition;
				Vector3 dist = _currentMousePos - _prevMousePos;
				RotationX += dist.x * 0.5f;
				RotationY += dist.y * 0.5f;
				_prevMousePos = _currentMousePos;
			}
			else
			{
				var fingerInput = GetMultipliers(RightFingerInput);

				// Rotation grows faster with swipe size. With SensivityMult 0, an input of 0.1
				// gives Lerp(1, 7, 0.1) = 1.6, so 0.1 × 60 × 1.6 = 9.6 degrees; an input of 1
				// gives 420 degrees.
				RotationX += RightFingerInput.x * FullRotationValue * Mathf.Lerp(1, RotationSpeedMultiplier, fingerInput.x) * (1 + SensivityMult);
				RotationY += RightFingerInput.y * FullRotationValue * Mathf.Lerp(1, RotationSpeedMultiplier, fingerInput.y) * (1 + SensivityMult);

				// Cleared so each look delta is applied only once.
				RightFingerInput = Vector2.zero;
			}

			_manualViewVector = Vector3.zero;

			// Auto-aim points the camera pivot straight at the animal's aim point and keeps that
			// direction for MovePlayer and MovePlayerInWater. RotationX and RotationY are left
			// unchanged meanwhile.
			if (_playerViewController.AutoAimMode && _playerViewController.NearAnimal != null)
			{
				var animalPos = _playerViewController.NearAnimal.CachedTransform.position;

				animalPos.y += _playerViewController.NearAnimal.AutoAimYOffset;

				_manualViewVector = animalPos - CameraPivot.transform.position;
				_manualViewVector = Vector3.Normalize(_manualViewVector);

				CameraPivot.forward = _manualViewVector;
			}
			else
			{
				// Pitch is limited to ±50 degrees. Each frame moves 80 percent of the way toward
				// the target yaw and pitch, which smooths the turn.
				RotationY = Mathf.Clamp(RotationY, MinimumY, MaximumY);

				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0.0f, _originalRotation + RotationX, 0.0f), 0.8f);
				CameraPivot.localRotation = Quaternion.Slerp(CameraPivot.localRotation, Quaternion.Euler(-RotationY, 0, 0), 0.8f);
			}
			RotateSkyCamera();
		}

		/// <summary>
		/// Returns the absolute value of each axis, capped at 1, used as the Lerp factor for input
		/// acceleration.
		/// </summary>
		Vector2 GetMultipliers(Vector2 fingerInputOriginal)
		{
			var ret = new Vector2(Mathf.Abs(fingerInputOriginal.x), Mathf.Abs(fingerInputOriginal.y));

			if (ret.x > 1)
				ret.x = 1;

			if (ret.y > 1)
				ret.y = 1;

			return ret;
		}

		void RotateSkyCamera()
		{
			// The sky camera is looked up on the first call and only copies the pivot's rotation
			// from the next call on.
			if (_skyCamera != null)
				_skyCamera.transform.rotation = CameraPivot.transform.rotation;
			else
				_skyCamera = _playerViewController.GameManager.LevelManager.WorldController.SkyTimeChangeController.SkyboxCamera;
		}

		void CheckSwimMode()
		{
			// Swimming starts only once underwater. After surfacing it continues while InWaterMode
			// holds, until the controller touches ground, and leaving the water ends it.
			if (!InWaterMode)
				_isSwimming = false;
			else
			{ 
				if (UnderWaterMode)
					_isSwimming = true;
				else if (_isSwimming && CharacterContr.isGrounded)
					_isSwimming = false;
			}
		}

		void PlayMoveSounds()
		{
			// Sounds play only while moving forward, and the timer also counts down only then.
			if (LeftFingerInput.y > 0.1f && Speed > 0.1f) //move forward?
			{
				if (_stepSoundTime <= 0f)
				{
					if (UnderWaterMode)
					{
						// Underwater no sound plays; only the wait of Speed seconds is set.
						_stepSoundTime = Speed;
					}
					else if (InWaterMode)
					{
						// Random.Range with ints excludes the upper bound, so this picks swim_1 to
						// swim_3, and the ground case picks ground_step_0 to ground_step_2.
						_playerViewController.GameManager.SoundManager.PlayGameFxForced("swim_" + Random.Range(1, 4).ToString());

						// At Speed 4 this gives one sound every 0.75 seconds.
						_stepSoundTime = 3f / Speed;
					}
					else
					{
						if (CharacterContr.isGrounded)
							_playerViewController.GameManager.SoundManager.PlayGameFxForced("ground_step_" + Random.Range(0, 3).ToString());

						_stepSoundTime = 3f / Speed;
					}
				}
				else
					_stepSoundTime -= Time.deltaTime;
			}
		}


		private void MovePlayer()
		{
			var fingerInput = GetMultipliers(LeftFingerInput);

			// Larger stick offsets are amplified up to tenfold: an input of 0.5 gives 0.5 ×
			// Lerp(1, 10, 0.5) = 2.75 before SensivityMult.
			float x = LeftFingerInput.x * Mathf.Lerp(1, MoveSpeedMultiplier, fingerInput.x);
			float y = LeftFingerInput.y * Mathf.Lerp(1, MoveSpeedMultiplier, fingerInput.y);

			x += x * SensivityMult;
			y += y * SensivityMult;

			x = GameHelper.ConstrainToPlusMinusOne(x);
			y = GameHelper.ConstrainToPlusMinusOne(y);

			// In auto-aim with an animal near, only forward input counts, and it moves along the
			// view toward the animal, including its vertical part.
			if (!_playerViewController.AutoAimMode || _playerViewController.NearAnimal == null)
				MoveDirection = _cachedTransform.TransformDirection(new Vector3(x, 0, y));
			else
				MoveDirection = _manualViewVector * y;

			MoveDirection *= Speed;

			if (InWaterMode)
				MoveDirection *= 0.3f;

			// Gravity is added to every frame's movement, pushing the controller down even when it
			// is already grounded.
			MoveDirection += Physics.gravity;

			if (CharacterContr.isGrounded)
			{						
				if (Jump && _jumpEnabled)
				{
					// The jump keeps a third of the current velocity and sets an upward speed of
					// 15.
					_velocityJ = CharacterContr.velocity / 3f;
					_velocityJ.y = JumpSpeed;
				}
				else
				{
					//Падение
					if (_velocityJ.y < Physics.gravity.y * 0.75f)
					{
						// Landing while falling faster than three quarters of gravity costs
						// health. With gravity -9.81 the threshold is about -7.36, and landing at
						// -14.7 gives 1.5 × 20 = 30 damage.
						_playerViewController.MakeDamage((_velocityJ.y / Physics.gravity.y) * 20);
					}

					// Landing or standing clears the jump velocity.
					_velocityJ = new Vector3(0, 0, 0);
				}
			}
			else
				_velocityJ.y += Physics.gravity.y * Time.smoothDeltaTime;
		}

		private void MovePlayerInWater()
		{
			// Swimming heads where the camera looks, scaled only by forward input.
			if (!_playerViewController.AutoAimMode || _playerViewController.NearAnimal == null)
				MoveDirection = CameraPivot.transform.forward.normalized;
			else
				MoveDirection = _manualViewVector;

			if (!UnderWaterMode)
			{
				// At the surface, a view pointing less than 0.2 downward is flattened to
				// horizontal and renormalized, while a steeper downward view keeps its downward
				// part.
				if (MoveDirection.y > -0.2f)
					MoveDirection.y = 0;

				MoveDirection.Normalize();
			}
			else
			{
				// Underwater the jump and fall velocity is cleared so it does not add to the swim
				// direction.
				_velocityJ = Vector3.zero;
			}

			// Backward input is cut to zero, so swimming has no reverse. This writes to
			// LeftFingerInput itself, which PlayMoveSounds reads later in the frame.
			if (LeftFingerInput.y < 0)
				LeftFingerInput.y = 0;

			//water speed
			MoveDirection *= Speed * 0.35f * LeftFingerInput.y;


		}

	}
}
