/*
 * Moves the camera each LateUpdate to track the CharacterController singleton, adding offsets on
 * the enabled axes and keeping its own z. FollowSeat pauses that tracking: it sets m_bFollowSeat,
 * tweens the camera with LeanTween toward a given transform, and once the tween time has passed it
 * calls Reset to clear the flag so tracking resumes. CharacterController turns m_bShouldFollow off
 * when the player dies and back on when the rig is reassembled.
 */
using UnityEngine;
using System.Collections;

namespace talretec{
	public class CameraController : Singleton<CameraController> {

		public bool m_bShouldFollowY;
		public bool m_bShouldFollowX = true;

		public float m_fCameraMinXOffset;
		public float m_fCameraMaxXOffset;
		public float m_fCameraMinYOffset = -4;
		public float m_fCameraMaxYOffset = 4;

		public bool m_bShouldFollow;

		public float m_fCameraSmoothenTime = 0.3f;

		public bool m_bFollowSeat;

		public Vector3 m_vCameraInitialPosition;

		// Use this for initialization
		void Start () {
		}
		
		// Update is called once per frame
		void Update () {
		}

		public void Init()
		{
		}

		public void Reset()
		{
			m_bFollowSeat = false;
		}

		public void FollowSeat(Transform seat, float time)
		{
			m_bFollowSeat = true;
			StartCoroutine(Enum_FollowSeat(seat, time));
		}

		/// <summary>
		/// The tween aims two units above the seat. After waiting the full duration, the flag is
		/// cleared and the tween is cancelled by id, so it stops even if it has not finished.
		/// </summary>
		IEnumerator Enum_FollowSeat(Transform seat, float time)
		{
			LTDescr tween = LeanTween.move(gameObject, new Vector2(seat.position.x, seat.position.y+2), time);
			tween.tweenType = LeanTweenType.easeInOutQuad;

			yield return new WaitForSeconds(time);

			Reset();

			LeanTween.cancel(gameObject, tween.id);
		}

		void LateUpdate()
		{

			// Seat tweening takes priority, so this method and the tween never both set the
			// position.
			if(m_bFollowSeat)
				return;


			if(!m_bShouldFollow)
				return;

			float val_x = transform.position.x;
			float val_y = transform.position.y;

			if(m_bShouldFollowX)
			{
				// Only the max offset is added. For example, with the character at x=10 and an
				// offset of 3, the camera moves to x=13.
				val_x = Singleton<CharacterController>.Instance.transform.position.x + m_fCameraMaxXOffset;
			}
			else
			{
				val_x = transform.position.x;
			}

			if(m_bShouldFollowY)
			{
				val_y = Singleton<CharacterController>.Instance.transform.position.y + m_fCameraMaxYOffset;

			}
			else
			{
				val_y = transform.position.y;
			}



			// The camera's z is kept, so its depth in front of the scene stays the same.
			transform.position = new Vector3(val_x, val_y, transform.position.z);
		}
	}
}
