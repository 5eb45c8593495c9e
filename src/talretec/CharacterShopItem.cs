using UnityEngine;

namespace talretec
{
	/// <summary>
	/// One rider of the shop: its parts' sprites and anchors, its physics tuning and its unlock
	/// terms. MileageSystemManager and CharacterController read it.
	/// </summary>
	public class CharacterShopItem : MonoBehaviour {

		public Transform m_bodyPosition;
		public Transform m_seatPosition;
		public Transform m_wheelPosition;
		public float m_wheelRadius;

		public Sprite m_bodySprite;
		public Sprite m_seatSprite;
		public Sprite m_wheelSprite;
		public Sprite m_pedalSprite1;
		public Sprite m_pedalSprite2;

		public float m_fGravityChar;
		public float m_fGravityWheel;
		public float m_fMotorDeceleration;
		public float m_fTopSpeed;
		public float m_fMaxMotor;
		public float m_fMinMotor;
		public float m_fBikePullStrength;

		public bool m_bIsLocked;
		public bool m_bIsSpecial;
		public float m_fMileageRequired;
		public Sprite m_sprPreview;

		public Transform m_particlePositionBack;
		public Transform m_particlePositionFront;
	}
}
