/*
 * Drives the player's unicycle: a body Rigidbody2D with a WheelJoint2D whose motor turns the
 * wheel, plus seat and body child objects. Input goes through UpdateGoDirection, which ramps a
 * direction value and pushes the motor speed. FixedUpdate clamps forward speed and damps the motor
 * while the rig is tilted. KillPlayer splits the rig into loose rigidbodies and stops the camera
 * following. Reset rebuilds it: SetupCharPlayer loads the selected shop item's sprites, part
 * positions and tuning, and ResetTires then reattaches the parts at those positions. Triggers
 * tagged "Score" or "BG_Layer1" make the level and background managers spawn more content.
 */
using UnityEngine;

namespace talretec{
	public class CharacterController : Singleton<CharacterController> {

		private bool facingRight;
		/// <summary>
		/// Wraps m_bHasDied. Update and LateUpdate return early while it is true.
		/// </summary>
		public bool IsGameOver{ 
			get { 
				return m_bHasDied; 
			} 
			set { 
				m_bHasDied = value;
			}
		}

		private Animator m_Animator;

		public AudioClip m_sfxScoredAction1;
		public AudioClip m_sfxScoredDied1;
		public AudioClip m_sfxScoredBasic1;
		public AudioClip m_sfxScoredSpecial1;

		public bool m_bHasDied;

		public bool m_bStartScreen = true;

		public float m_fBikeAcceleration = 2;
		public float m_fMotorDeceleration = 0.975f;
		public float m_fBikePullStrength = 35.5f;

		public float	m_fGravityChar = 1.75f;
		public float	m_fGravityWheel = 2f;

		public float	m_fMaxMotor = 500f;
		public float	m_fMinMotor = -500f;

		public float	m_fTopSpeed = 10;

		public GameObject m_goInstructions;
		public float	m_fDeltaRunTime;

		public GameObject m_goWheel;
		public GameObject m_goSeat;
		public Seat	m_seat;
		public GameObject m_goBody;

		public SpriteRenderer 	m_spriteCharBody;
		public SpriteRenderer 	m_spriteCharSeat;
		public SpriteRenderer 	m_spriteCharWheel;
		public SpriteRenderer 	m_spritePedal1;
		public SpriteRenderer 	m_spritePedal2;

		public WheelJoint2D 	m_wheelJoint;
		public JointMotor2D 	m_jointMotor;

		public ParticleSystem 	m_particleDirt;

		public float				m_fDir = 0;

		public GameObject 			m_goLabelScore;
		public ParticleSystem			m_dotParticles;

		private bool				m_bIsPlayingCycle;

		private Vector2 m_vBodyLocalPosition;
		private Vector2 m_vSeatLocalPosition;
		private Vector2 m_vWheelLocalPosition;
		public CircleCollider2D m_colliderWheel;

		// Use this for initialization
		void Start () {
			m_Animator = GetComponent<Animator>();

			// JointMotor2D is a struct, so this is a copy. Any change to m_jointMotor has effect
			// only after it is assigned back to m_wheelJoint.motor.
			m_jointMotor = m_wheelJoint.motor;
		}
		
		// Update is called once per frame
		void Update () {
		

			if(m_bStartScreen)
				return;

			if(IsGameOver)
				return;

			if(!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
				m_goWheel.SetActive(true);
				m_goLabelScore.gameObject.SetActive(true);
			}

			// The score is the horizontal distance from the parent divided by 20, shown with one
			// decimal. For example, 130 units gives "6.5m".
			Singleton<LevelManager>.Instance.m_labelScore.UpdateLabel((Mathf.Abs(Singleton<CharacterController>.Instance.transform.position.x - Singleton<CharacterController>.Instance.transform.parent.position.x)/20f).ToString("F1")+"m");

			// The score label is eased toward 4 units right of the seat and 4 above the character
			// over 0.12 s. This runs every frame, so the label trails the rider smoothly.
			iTween.MoveUpdate (m_goLabelScore, new Vector2(m_goSeat.transform.position.x+4, Singleton<CharacterController>.Instance.transform.position.y+4), 0.12f);

		}

		void LateUpdate()
		{
			if(m_bStartScreen)
				return;

			if(IsGameOver)
				return;
		}
		
		void FixedUpdate () {
			
			// Horizontal speed is clamped to [0, m_fTopSpeed], so any backward x velocity becomes
			// 0. Vertical velocity is left alone.
			GetComponent<Rigidbody2D>().velocity = new Vector2 (Mathf.Clamp(GetComponent<Rigidbody2D>().velocity.x, 0, m_fTopSpeed), GetComponent<Rigidbody2D>().velocity.y);

			// rotation.z is the quaternion component, which is positive when the rig is tilted
			// counterclockwise. While it is positive, each physics step scales the motor speed.
			// With 0.975, ten steps leave about 78% of the speed.
			if(transform.rotation.z > 0)
			{
				m_jointMotor.motorSpeed *= m_fMotorDeceleration;
			}

			// Writes the copied motor back every physics step, including changes made by
			// UpdateGoDirection.
			m_wheelJoint.motor = m_jointMotor;
		
		}

		/// <summary>
		/// true restores the tuned gravity scales of the wheel and the body. false zeroes both
		/// scales and the body's angular velocity.
		/// </summary>
		public void SetGravity(bool val)
		{
			if(val)
			{
				Singleton<CharacterController>.Instance.m_goWheel.GetComponent<Rigidbody2D>().gravityScale = m_fGravityWheel;
				GetComponent<Rigidbody2D>().gravityScale = m_fGravityChar;
			}
			else
			{
				// The chained assignment is evaluated right to left, so all three values become 0.
				GetComponent<Rigidbody2D>().angularVelocity = Singleton<CharacterController>.Instance.m_goWheel.GetComponent<Rigidbody2D>().gravityScale = GetComponent<Rigidbody2D>().gravityScale = 0;

			}
		}

		public void KillPlayer()
		{
			m_wheelJoint.motor = m_jointMotor;

			Vector3 direction = Vector3.zero;

			direction = new Vector3(Random.Range(-50, -40), Random.Range(150, 200), 0);


			// With the joint disabled, the wheel is no longer driven or held to the body.
			GetComponent<WheelJoint2D>().enabled = false;

			// The seat and body each get their own rigidbody and are detached from this transform,
			// so they tumble apart with torque. Continuous collision detection and interpolation
			// keep the fast-spinning pieces from passing through the ground and from jittering.
			m_goSeat.AddComponent<Rigidbody2D>();
			m_goSeat.transform.parent = null;
			m_goSeat.GetComponent<Rigidbody2D>().AddTorque(250);
			m_goSeat.GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
			m_goSeat.GetComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.Interpolate;

			m_goBody.AddComponent<Rigidbody2D>();			
			m_goBody.transform.parent = null;
			m_goBody.GetComponent<Rigidbody2D>().AddTorque(250);
			m_goBody.GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
			m_goBody.GetComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.Interpolate;

			m_goWheel.GetComponent<Rigidbody2D>().AddTorque(150);

			// ResetTires undoes this step along with the detached parts.
			Singleton<CameraController>.Instance.m_bShouldFollow = false;

			m_particleDirt.enableEmission = false;
			m_goLabelScore.gameObject.SetActive(false);
		}

		public void ResetTires()
		{
			GetComponent<WheelJoint2D>().enabled = true;

			// Destroy takes effect at the end of the frame, so the rigidbodies are gone before the
			// next physics update.
			Destroy (m_goSeat.GetComponent<Rigidbody2D>());
			Destroy (m_goBody.GetComponent<Rigidbody2D>());


			// The parts are reparented before their local positions are set, so those positions
			// are relative to this transform.
			m_goSeat.transform.parent = transform;
			m_goBody.transform.parent = transform;

			// These positions were stored by SetupCharPlayer, so it must run first, as Reset does.
			m_goBody.transform.localPosition = m_vBodyLocalPosition;
			m_goBody.transform.localRotation = Quaternion.identity;

			m_goSeat.transform.localPosition = m_vSeatLocalPosition;
			m_goSeat.transform.localRotation = Quaternion.identity;

			Singleton<CameraController>.Instance.m_bShouldFollow = true;

			m_goWheel.transform.localPosition = m_vWheelLocalPosition;
			m_goWheel.transform.localRotation = Quaternion.identity;

			// The motor, the velocities and m_fDir are all zeroed, so a new run starts at rest and
			// the input ramps up from neutral.
			m_jointMotor.motorSpeed = 0;
			m_wheelJoint.motor = m_jointMotor;

			m_goWheel.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			m_goWheel.GetComponent<Rigidbody2D>().angularVelocity = 0;

			GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			GetComponent<Rigidbody2D>().angularVelocity = 0;

			m_fDir = 0;
		}


		/// <summary>
		/// Copies looks, part positions, wheel radius and physics tuning from the shop item
		/// selected in MileageSystemManager.
		/// </summary>
		public void SetupCharPlayer()
		{
			CharacterShopItem current = Singleton<MileageSystemManager>.Instance.getCurrent();

			m_vBodyLocalPosition = current.m_bodyPosition.localPosition;
			m_vSeatLocalPosition = current.m_seatPosition.localPosition;
			m_vWheelLocalPosition = current.m_wheelPosition.localPosition;

			m_colliderWheel.radius = current.m_wheelRadius;

			m_spriteCharBody.sprite = current.m_bodySprite;

			m_spriteCharSeat.sprite = current.m_seatSprite;

			m_spriteCharWheel.sprite = current.m_wheelSprite;

			m_spritePedal1.sprite = current.m_pedalSprite1;

			m_spritePedal2.sprite = current.m_pedalSprite2;

			m_fGravityChar = current.m_fGravityChar;
			m_fGravityWheel = current.m_fGravityWheel;

			m_fMotorDeceleration = current.m_fMotorDeceleration;
			m_fTopSpeed = current.m_fTopSpeed;

			m_fMaxMotor = current.m_fMaxMotor;
			m_fMinMotor = current.m_fMinMotor;
			m_fBikePullStrength = current.m_fBikePullStrength;

			m_goLabelScore.gameObject.SetActive(true);

			//destroy and re create colliders? buggy as heck!
			Destroy (m_spriteCharSeat.gameObject.GetComponent<PolygonCollider2D>());
			// When a PolygonCollider2D is added, it traces its outline from the sprite. Removing
			// and re-adding the colliders fits them to the newly assigned sprites.
			Destroy (m_spriteCharBody.gameObject.GetComponent<PolygonCollider2D>());

			m_spriteCharSeat.gameObject.AddComponent<PolygonCollider2D>();
			m_spriteCharBody.gameObject.AddComponent<PolygonCollider2D>();
		}

		public void Reset()
		{
			// The position resets to the parent's origin, which is also the zero point of the
			// distance score.
			transform.localPosition = Vector2.zero;
			transform.localRotation = Quaternion.identity;

			IsGameOver = false;
			// Clearing both flags lets Update and LateUpdate run again.
			m_bStartScreen = false;

			//reset dot
			m_dotParticles.emissionRate = 0;
			// Stops new dot particles and clears the ones already shown, then restarts the system.
			m_dotParticles.Clear();
			m_dotParticles.Play();

			//reset seat momentum
			m_seat.Reset ();

			// SetupCharPlayer must run before ResetTires, because ResetTires places the parts at
			// the positions SetupCharPlayer stores.
			SetupCharPlayer();
			ResetTires ();
			m_particleDirt.enableEmission = true;

		}

		public void AddSpin(bool clockwise)
		{
			// In Unity 2D, negative torque turns clockwise, so clockwise spin applies -50.
			m_goWheel.GetComponent<Rigidbody2D>().AddTorque(clockwise?-50:50);

		}

		/// <summary>
		/// Each call moves m_fDir 0.1 toward +1 (left) or -1 (right), clamped to that range, then
		/// adds m_fDir × m_fBikePullStrength to the motor speed within [m_fMinMotor, m_fMaxMotor].
		/// For example, three left calls from 0 with a pull of 35.5 give motor speeds of 3.55,
		/// 10.65 and 21.3. Because m_fDir changes only gradually, reversing the input keeps pushing
		/// the old way until m_fDir crosses zero.
		/// </summary>
		public void UpdateGoDirection(bool bIsLeft)
		{
			if(!bIsLeft)
			{
				m_fDir = Mathf.Clamp(m_fDir-=0.1f, -1, 1);
			}
			else
			{
				m_fDir = Mathf.Clamp(m_fDir+=0.1f, -1, 1);	
			}




			if(bIsLeft)
			{
				m_jointMotor.motorSpeed = Mathf.Clamp(m_jointMotor.motorSpeed + m_fDir * m_fBikePullStrength, m_fMinMotor, m_fMaxMotor);
			}
			else
			{
				m_jointMotor.motorSpeed = Mathf.Clamp(m_jointMotor.motorSpeed + m_fDir * m_fBikePullStrength, m_fMinMotor, m_fMaxMotor);
			}

			if(!bIsLeft)
			{

				// The dirt emitter moves to the current item's back or front anchor.
				m_particleDirt.transform.localPosition = MileageSystemManager.Instance.getCurrent().m_particlePositionBack.localPosition;
			}
			else
			{
				m_particleDirt.transform.localPosition = MileageSystemManager.Instance.getCurrent().m_particlePositionFront.localPosition;
			}

			if(!bIsLeft)
			{
				// The emitter's z angle is set opposite to its parent's, which cancels the
				// parent's tilt. The x angle picks the spray direction.
				m_particleDirt.transform.localRotation = Quaternion.Euler(-60, 270, -m_particleDirt.transform.parent.localEulerAngles.z);
			}
			else
			{
				m_particleDirt.transform.localRotation = Quaternion.Euler(-120, 270, -m_particleDirt.transform.parent.localEulerAngles.z);
			}
			m_particleDirt.Play();
			// Applies the new motor speed to the joint right away instead of waiting for
			// FixedUpdate.
			m_wheelJoint.motor = m_jointMotor;
		}

		public void UpdatePositionOnSwipe(Vector2 touchPosition)
		{
			// Hides the instructions the first time this is called while they are still showing.
			if(m_goInstructions.activeSelf)
			{
				m_goInstructions.SetActive(false);
			}

		}

		void OnTriggerEnter2D (Collider2D other)
		{
			if(other.transform.tag == "Score")
			{
				// Asks for the next level piece, then deactivates the trigger so it cannot fire
				// again.
				Singleton<LevelManager>.Instance.Spawn();

				other.transform.gameObject.SetActive(false);
				other.gameObject.SetActive(false);
				Debug.Log(other.transform.parent.name);
			}

			if(other.transform.tag == "BG_Layer1")
			{

				// Spawns another layer-1 background piece and deactivates this trigger.
				Singleton<BackgroundManager>.Instance.Spawn(BackgroundManager.EnumBGLayer.LAYER_1);

				other.transform.gameObject.SetActive(false);
			}

			if(other.transform.tag == "BG_Layer2")
			{
				
			}

			if(other.transform.tag == "BG_Layer3")
			{
				
			}

			if(other.transform.tag == "BG_Layer4")
			{
				
			}

		}

		void OnCollisionEnter2D (Collision2D other)
		{
		}

		public void Delay_Retry()
		{
			// Hides the instructions and the main game root object.
			CharacterController.Instance.m_goInstructions.SetActive(false);
			OMainGameScene.Instance.m_goRootAll.SetActive(false);
		}

		private void Flip()
		{
			// Toggles the facing flag and mirrors the character by negating its x scale.
			facingRight = !facingRight;
			Vector3 theScale = transform.localScale;
			theScale.x *= -1;
			transform.localScale = theScale;
			
		}
	}
}
