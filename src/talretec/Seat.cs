/*
 * Runs the game-over sequence when this body collides with an object tagged "Finish". The
 * collision handler ends the round and turns the seat's horizontal distance into a score. It then
 * updates analytics and LevelManager, moves the dotted-line marker near the contact point and
 * starts Enum_PlayDeathAnimation. That coroutine counts the score label up while moving the
 * marker, then slides and fades in the result buttons and the best label. When something can be
 * unlocked, it also brings in the unlock button. Reset hides these elements again and returns them
 * to their local origins.
 */
using UnityEngine;
using System.Collections;
using System;

namespace talretec
{
	public class Seat : Singleton<Seat> {

		public Transform m_goDottedLineRef;
		public Material m_matDot;
		public OLabel m_labelCurrent;
		public OLabel m_labelBest;
		public OButton m_btnRateUs;
		public OButton m_btnShare;
		public OButton m_btnHome;
		public OButton m_btnUnlockable;
		public OLabel m_labelUnlockable;
		public bool m_bGameOverPlaying = false;

		public Transform m_tRateus;
		public Transform m_tShare;
		public Transform m_tHome;
		public Transform m_tBest;
		public Transform m_tUnlockable;

		public OButton m_btnRetry;

		bool doDeath = false;

		public AudioClip m_audioDots;
		public AudioClip m_audioUnlocked;
		
		bool doDummy = true;

		// Use this for initialization
		void Start () {
			Singleton<CameraController>.Instance.Init();
		}
		
		// Update is called once per frame
		void Update () {
		
		
		}

		void LateUpdate(){

		}

		/// <summary>
		/// Returns the result-screen elements to their local origins and hides them; the death
		/// animation moves the buttons to its own start point before showing them.
		/// </summary>
		public void Reset(){
			m_btnHome.transform.localPosition = Vector2.zero;
			m_btnHome.gameObject.SetActive(false);

			m_btnShare.transform.localPosition = Vector2.zero;
			m_btnShare.gameObject.SetActive(false);

			m_btnRateUs.transform.localPosition = Vector2.zero;
			m_btnRateUs.gameObject.SetActive(false);

			m_btnUnlockable.transform.localPosition = Vector2.zero;
			m_btnUnlockable.gameObject.SetActive(false);
		    m_bGameOverPlaying = false;

			m_labelCurrent.gameObject.SetActive(false);
			m_labelBest.gameObject.SetActive(false);

			m_btnRetry.gameObject.SetActive(false);

			m_goDottedLineRef.localPosition = Vector2.zero;
		}

		void OnCollisionEnter2D(Collision2D other) {
			if (other.transform.tag == "Finish"){
				// While IsGameOver is set or the start screen is up, further Finish contacts do
				// nothing, so the sequence is not restarted.
				if (Singleton<CharacterController>.Instance.IsGameOver || Singleton<CharacterController>.Instance.m_bStartScreen){
					return;
				}
                Singleton<OGAnalytics>.Instance.TagScreen(OGConstant.ScreenResult);
                Singleton<OGRoot>.Instance.ResultScreen_OnEnter();
		        m_bGameOverPlaying = true;
				Singleton<OGameMgr>.Instance.SetPaused(false);


				Singleton<CharacterController>.Instance.IsGameOver = true;
				Singleton<CharacterController>.Instance.KillPlayer();
				
				// The score is the horizontal gap between the seat and the character's parent,
				// divided by 20, in either direction: 50 units apart gives 2.5.
				float score = Mathf.Abs(Singleton<CharacterController>.Instance.m_goSeat.transform.position.x - Singleton<CharacterController>.Instance.transform.parent.position.x)/20f;
                // Analytics keeps tenths as a truncated int: 2.57 becomes 25.
                OG.analyticsDb.gameAttributes.lastScore = (int)(score * 10f);
                OG.analyticsDb.gameAttributes.lastCharacterUsed = Singleton<OGDatastore>.Instance.gameDb.ROUND9_GAME_LASTUSED;
                // Only a strictly higher score replaces the analytics highscore;
                // lastIsNewHighscore is written on both branches.
                if (OG.analyticsDb.playerAttributes.highscore < OG.analyticsDb.gameAttributes.lastScore)
                {
                    OG.analyticsDb.playerAttributes.highscore = OG.analyticsDb.gameAttributes.lastScore;
                    OG.analyticsDb.gameAttributes.lastIsNewHighscore = true;
                    Singleton<OGAnalytics>.Instance.TagEventOnlyOnce(OGConstant.EventHighscoreReached, Convert.ToString(OG.analyticsDb.playerAttributes.highscoreIntervaled), null, true);
                }
                else
                {
                    OG.analyticsDb.gameAttributes.lastIsNewHighscore = false;
                }
                Singleton<OGAnalytics>.Instance.TagEvent(OGConstant.EventGameEnded, null, true);
				// The score must be stored before the coroutine starts, because its first tween
				// reads m_nGameScore as the count-up target. SetScore also saves it as the best
				// when it is higher.
				Singleton<LevelManager>.Instance.m_nGameScore = score;
				Singleton<LevelManager>.Instance.SetScore();
				// The marker sits 0.75 units below the first contact point.
				m_goDottedLineRef.position = new Vector2(other.contacts[0].point.x, other.contacts[0].point.y + -0.75f);
				// The count-up and the marker move last 1.3 s; the button slides and fades take
				// 0.3 s.
				float timeRot = 1.3f;
				float timeDelayUntilButtonsShow	= 0.3f;

                Singleton<CharacterController>.Instance.Delay_Retry();


				if (m_goDottedLineRef != null){
				    StartCoroutine(Enum_PlayDeathAnimation(timeRot, timeDelayUntilButtonsShow));
				}




				Singleton<OAudioMgr>.Instance.PlaySFX(Singleton<CharacterController>.Instance.m_sfxScoredDied1);
			}
		}

		public void Action_UpdateScore(float score) {
			m_labelCurrent.UpdateLabel(score.ToString("F1") + "m");
		}

		public void Action_PlayDotsSFX(){
			Singleton<OAudioMgr>.Instance.PlaySFX(m_audioDots, false);
		}

		/// <summary>
		/// With isDummy, the marker is moved far off-screen during the tweens and put back at the
		/// end, and the camera, labels and buttons are left alone. Otherwise the camera follows the
		/// marker for half of time and the score label starts at 0.
		/// </summary>
		IEnumerator Enum_PlayDeathAnimation(float time, float buttonsTime, bool isDummy = false) {
			
			var markerPosition = m_goDottedLineRef.transform.position;

			if(isDummy){
				m_goDottedLineRef.transform.position = new Vector3(-999f, -999f, -999f);
			}

			if (! isDummy) {
				Singleton<CameraController>.Instance.FollowSeat(m_goDottedLineRef.transform, 0.5f*time);

				m_labelCurrent.gameObject.SetActive(true);
				m_labelCurrent.UpdateLabel(0);
			}

			// Calls Action_UpdateScore with values from 0 up to the stored score over time
			// seconds.
			LTDescr tween1 = LeanTween.value(gameObject, Action_UpdateScore, 0f, Singleton<LevelManager>.Instance.m_nGameScore, time);
			// Tweens the marker's local position toward a point 8.1 units above its world
			// position, over the same duration.
			LTDescr tween2 = LeanTween.moveLocal(m_goDottedLineRef.gameObject, new Vector2(m_goDottedLineRef.position.x, m_goDottedLineRef.position.y + 8.1f), time);

			tween1.setEase(LeanTweenType.easeOutCubic);	
			tween2.setEase(LeanTweenType.easeOutCubic);

			ParticleSystem dotParticles = Singleton<CharacterController>.Instance.m_dotParticles;
			// Particles restart 0.05 s after the tweens begin, at an emission rate of 3.
			yield return new WaitForSeconds(0.05f);
			dotParticles.emissionRate = 3;
			dotParticles.Clear();
			dotParticles.Play();


			// Both tweens run their full time before being cancelled by id.
			yield return new WaitForSeconds(time);
			LeanTween.cancel(gameObject, tween1.id);
			LeanTween.cancel(gameObject, tween2.id);


			if (!isDummy) {

				// The three buttons start from one shared point. Each then slides to its anchor
				// transform while its alpha goes from 0 to 1 over buttonsTime.
				Vector2 buttonStartPosition = new Vector2(1.39f, 5.67f);
				m_btnRateUs.transform.localPosition = buttonStartPosition;

				m_btnShare.transform.localPosition = buttonStartPosition;

				m_btnHome.transform.localPosition = buttonStartPosition;
				m_btnShare.gameObject.SetActive(true);
				m_btnRateUs.gameObject.SetActive(true);

				m_btnHome.gameObject.SetActive(true);

				m_btnHome.gameObject.GetComponent<SpriteRenderer>().color = new Color(255f, 255f, 255f, 0f);
				m_btnRateUs.gameObject.GetComponent<SpriteRenderer>().color = new Color(255f, 255f, 255f, 0f);
				m_btnShare.gameObject.GetComponent<SpriteRenderer>().color = new Color(255f, 255f, 255f, 0f);
				LTDescr tweenD = LeanTween.alpha(m_btnHome.gameObject, 1.0f, buttonsTime).setEase(LeanTweenType.easeInOutQuad);
				LTDescr tweenE = LeanTween.alpha(m_btnRateUs.gameObject, 1.0f, buttonsTime).setEase(LeanTweenType.easeInOutQuad);
				LTDescr tweenF = LeanTween.alpha(m_btnShare.gameObject, 1.0f, buttonsTime).setEase(LeanTweenType.easeInOutQuad);	
				m_btnHome.enabled = m_btnRateUs.enabled = m_btnShare.enabled = false;
	    		LTDescr tweenA = LeanTween.moveLocal(m_btnShare.gameObject, m_tShare.localPosition, buttonsTime);
	    		LTDescr tweenB = LeanTween.moveLocal(m_btnRateUs.gameObject, m_tRateus.localPosition, buttonsTime);
				LTDescr tweenC = LeanTween.moveLocal(m_btnHome.gameObject, m_tHome.localPosition, buttonsTime);
				tweenA.setEase(LeanTweenType.easeInOutQuad);	
				tweenB.setEase(LeanTweenType.easeInOutQuad);
				tweenC.setEase(LeanTweenType.easeInOutQuad);	
				tweenD.setEase(LeanTweenType.easeInOutQuad);

				tweenE.setEase(LeanTweenType.easeInOutQuad);
				tweenF.setEase(LeanTweenType.easeInOutQuad);	
				m_btnHome.enabled = m_btnRateUs.enabled = m_btnShare.enabled = true;

				m_btnRetry.gameObject.SetActive(true);
				m_labelBest.gameObject.SetActive(true);


				m_btnShare.gameObject.GetComponent<SpriteRenderer>().color = new Color(255f, 255f, 255f, 0f);

				// Keeps the label's material colour but sets alpha to 0, so it fades in from
				// invisible.
				var originalColor = m_labelBest.gameObject.GetComponent<Renderer>().material.color;
				m_labelBest.gameObject.GetComponent<Renderer>().material.color = new Color(originalColor.r, originalColor.g, originalColor.b, 0f);
				LTDescr tweenG = LeanTween.alpha(m_labelBest.gameObject, 1.0f, buttonsTime).setEase(LeanTweenType.easeInOutQuad);
				LTDescr tweenH = LeanTween.moveLocal(m_labelBest.gameObject, m_tBest.localPosition, buttonsTime);

				tweenG.setEase(LeanTweenType.easeInOutQuad);
				tweenH.setEase(LeanTweenType.easeInOutQuad);


				// The unlock button appears only when MileageSystemManager reports an available
				// unlock; it starts at (-1.84, 4.03) and slides to m_tUnlockable.
				if (Singleton<MileageSystemManager>.Instance.CanUnlockAnything()){
					m_btnUnlockable.transform.localPosition = new Vector2(-1.84f, 4.03f);
					m_btnUnlockable.gameObject.SetActive(true);


					CharacterShopItem itemUnlocked = null;
					// When didUnlockSomething returns an item, the button is tinted white, fades
					// to full opacity and the unlock sound plays at volume 1.5. On null, the
					// button is black and fades only to 0.4.
					if ((itemUnlocked = Singleton<MileageSystemManager>.Instance.didUnlockSomething(Singleton<LevelManager>.Instance.m_nGameScore, m_btnUnlockable, m_labelUnlockable)) != null) {
						Debug.Log("unlocked: " + itemUnlocked.m_fMileageRequired + "m");
						m_btnUnlockable.gameObject.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
					}else{
						m_btnUnlockable.gameObject.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0f);
					}

					LTDescr tweenI = null;
					if (itemUnlocked != null){
						tweenI = LeanTween.alpha(m_btnUnlockable.gameObject, 1.0f, buttonsTime).setEase(LeanTweenType.easeInOutQuad);
					}else{
						tweenI = LeanTween.alpha(m_btnUnlockable.gameObject, 0.4f, buttonsTime).setEase(LeanTweenType.easeInOutQuad);
					}
		    		LTDescr tweenJ = LeanTween.moveLocal(m_btnUnlockable.gameObject, m_tUnlockable.localPosition, buttonsTime);
					if (itemUnlocked != null){
						Singleton<OAudioMgr>.Instance.PlaySFX(m_audioUnlocked, false);
						Singleton<OAudioMgr>.Instance.SetVolume(m_audioUnlocked, 1.5f);
					}


					tweenI.setEase(LeanTweenType.easeInOutQuad);
					tweenJ.setEase(LeanTweenType.easeInOutQuad);

					// Waits for the unlock button tweens to finish; the other branch ends without
					// this wait.
					yield return new WaitForSeconds(buttonsTime);	
				}else{
					Debug.Log ("Nothing to unlock!");
				}

			}

			// Puts the marker back where it was saved at the start of the coroutine.
			if (isDummy){
				m_goDottedLineRef.transform.position = markerPosition; 
			}

		}


	}

}
