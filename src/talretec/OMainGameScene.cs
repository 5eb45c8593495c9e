/*
 * This is the main gameplay scene. It sends button presses to shared singletons: the character,
 * level, background, mileage system, popup manager, analytics, store and share services. Start
 * puts the scene in title state: the game-over and start-screen flags are set, gravity is off, the
 * title popup is shown and the root object is hidden. Retry and unlock reset every system, run
 * five LevelManager spawns and two background spawns, then show the root again. Pausing hides the
 * root and sets Time.timeScale to 0. LateUpdate polls touches on the two side buttons to steer the
 * character. Popups reach the scene through the static Instance.
 */
using UnityEngine;


namespace talretec
{
    /// <summary>
    /// Instance is assigned in Start; the popup classes use it to reset touch state, toggle
    /// m_goRootAll, refresh the audio toggles and play music.
    /// </summary>
    public class OMainGameScene : OGameScene
    {
        /// <summary>
        /// Passed to OAudioMgr.PlayBGM with true each time PlayBGM runs.
        /// </summary>
        public AudioClip m_BGM;

        /// <summary>
        /// UpdateTouchSpriteDown hit-tests these two objects with isSpriteTouch to choose a
        /// steering direction.
        /// </summary>
        public OButton m_btnLeft = null;
        public OButton m_btnRight = null;

        /// <summary>
        /// Null until this scene's Start runs; any popup code that reads it before then would get
        /// null.
        /// </summary>
        public static OMainGameScene Instance;
        bool isPaused;

        /// <summary>
        /// Hidden while the pause menu or title popup is up; shown again on resume, retry, unlock
        /// or start.
        /// </summary>
        public GameObject m_goRootAll = null;

        /// <summary>
        /// Its local position is set to zero every time the scene returns to the title state.
        /// </summary>
        public Transform m_tDummyUniRoot = null;

        /// <summary>
        /// HideInInspector keeps this public serialized field out of the inspector;
        /// UpdateTouchSwipe writes it and Reset clears it.
        /// </summary>
        [HideInInspector]
        public Vector2 m_vLastTouchPosition = Vector2.zero;

        /// <summary>
        /// Set only on a touch-down; unlike m_vLastTouchPosition, it is not updated while the
        /// finger moves.
        /// </summary>
        [HideInInspector]
        public Vector2 m_vRelativeTouchPosition = Vector2.zero;

        /// <summary>
        /// Two pairs of toggles, one in the pause menu and one in the menu, both synced by
        /// SetBGMSFX.
        /// </summary>
        public OSpriteToggleButton m_pauseToggleSfx;
        public OSpriteToggleButton m_pauseToggleBgm;

        public OSpriteToggleButton m_menuToggleSfx;
        public OSpriteToggleButton m_menuToggleBgm;


        /// <summary>
        /// Pushes the stored BGM and SFX flags from gameDb onto both toggle pairs so they match the
        /// saved choice; it does not call OAudioMgr, so the audio enable state is left as it is.
        /// </summary>
        public void SetBGMSFX()
        {
            m_pauseToggleBgm.Toggle(Singleton<OGDatastore>.Instance.gameDb.ROUND9_BGM_TOGGLE);
            m_pauseToggleSfx.Toggle(Singleton<OGDatastore>.Instance.gameDb.ROUND9_SFX_TOGGLE);

            m_menuToggleBgm.Toggle(Singleton<OGDatastore>.Instance.gameDb.ROUND9_BGM_TOGGLE);
            m_menuToggleSfx.Toggle(Singleton<OGDatastore>.Instance.gameDb.ROUND9_SFX_TOGGLE);

        }


        /// <summary>
        /// Escape pauses only when no popup is visible and the seat's m_bGameOverPlaying flag is
        /// clear; in any other case it just logs the negated flag.
        /// </summary>
        public override void OnKeycodeEscape()
        {
            if (
                !Singleton<OGameMgr>.Instance.IsPopupVisible() &&
                !Singleton<CharacterController>.Instance.m_seat.m_bGameOverPlaying
                )
                Singleton<OGameMgr>.Instance.SetPaused(true);

            else
            {
                Debug.Log("bool: "+!Singleton<CharacterController>.Instance.m_seat.m_bGameOverPlaying);

            }

        }

        /// <summary>
        /// On pause, the same guard as escape runs again before the scene is hidden. On unpause,
        /// the popup is hidden and time restored with no guard.
        /// </summary>
        public override void OnScenePause(bool paused)
        {
            if (paused)
            {
                if (
                    !Singleton<OGameMgr>.Instance.IsPopupVisible() && 
                    !Singleton<CharacterController>.Instance.m_seat.m_bGameOverPlaying
                    )
                {
                    Instance.m_goRootAll.SetActive(false);
                    Singleton<OGameMgr>.Instance.ShowPopup("OPopupPauseMenu");
                    SetBGMSFX();
                    // Set last, after the popup is shown. A time scale of 0 stops scaled-time
                    // updates until an unpause path sets it back to 1.
                    Time.timeScale = 0;
                }

            }
            else
            {
                // Hides whichever popup is current, so this assumes the pause menu is the one on
                // top.
                Singleton<OGameMgr>.Instance.HidePopup();
                Time.timeScale = 1;
                m_goRootAll.SetActive(true);


            }
        }

        /// <summary>
        /// Each button id is checked in its own if rather than an else-if chain. The ids differ, so
        /// at most one branch runs, and the id is always logged afterwards.
        /// </summary>
        public override void OnButtonUp(OButton button)
        {

            // Unlike escape, this also needs IsGameOver to be false, so pause does nothing on the
            // title screen or after the run ends.
            if (button.m_buttonId == "btn_pause")
            {
                if (!Singleton<OGameMgr>.Instance.IsPopupVisible() &&
                      !Singleton<CharacterController>.Instance.IsGameOver
                      && !Singleton<CharacterController>.Instance.m_seat.m_bGameOverPlaying
                      )
                    Singleton<OGameMgr>.Instance.SetPaused(true);

            }

            if (button.m_buttonId == "btn_rateus")
            {
                Singleton<OGNativeAppStore>.Instance.OpenDeviceAppStore("YOUR_APPLE_APP_ID", OGConstant.AndroidPackageName);

                // TagEventOnlyOnce means repeated rating taps tag the event a single time.
                Singleton<OGAnalytics>.Instance.TagEventOnlyOnce(OGConstant.EventRatedUs);
            }
            if (button.m_buttonId == "btn_unlock")
            {
                // Ignores presses arriving while the button's own object is inactive.
                if (!button.gameObject.activeSelf)
                    return;

                // ActivateUnlocked runs before the mileage Reset; the rest repeats the Retry
                // restart without the analytics calls.
                Singleton<MileageSystemManager>.Instance.ActivateUnlocked();
                Singleton<MileageSystemManager>.Instance.Reset();
                Singleton<LevelManager>.Instance.m_goScore.SetActive(true);

                // The order is touch state, then character reset, reactivation and gravity, then
                // level reset, then spawning. This way spawns start from a cleared level.
                Instance.Reset();
                Singleton<CharacterController>.Instance.Reset();
                Singleton<CharacterController>.Instance.gameObject.SetActive(true);
                Singleton<CharacterController>.Instance.SetGravity(true);
                Singleton<LevelManager>.Instance.Reset();
                // Five LevelManager spawns and then two LAYER_1 background spawns fill the start
                // of a new run.
                for (int i = 0; i < 5; i++)
                {

                    Singleton<LevelManager>.Instance.Spawn();
                }

                for (int j = 0; j < 2; j++)
                {

                    Singleton<BackgroundManager>.Instance.Spawn(BackgroundManager.EnumBGLayer.LAYER_1);
                }

                Instance.m_goRootAll.SetActive(true);

            }
            if (button.m_buttonId == "btn_share")
            {
                // The current m_nGameScore is placed into the format string's {0} slot.
                string shareMessage = string.Format(OGConstant.SocialShareMsg, Singleton<LevelManager>.Instance.m_nGameScore);
                Singleton<OGNativeShare>.Instance.TakeScreenshotAndShare(shareMessage, OGConstant.SocialShareLink);
                Singleton<OGAnalytics>.Instance.TagEventOnlyOnce(OGConstant.EventResultShared);
            }


            if (button.m_buttonId == "btn_Retry")
            {
                // Increments the retry counter in analyticsDb, so OG.analyticsDb must already be
                // assigned.
                OG.analyticsDb.playerAttributes.retries++;
                Singleton<OGAnalytics>.Instance.TagScreen(OGConstant.ScreenInGame);

                Singleton<MileageSystemManager>.Instance.Reset();
                Singleton<LevelManager>.Instance.m_goScore.SetActive(true);

                Instance.Reset();
                Singleton<CharacterController>.Instance.Reset();
                Singleton<CharacterController>.Instance.gameObject.SetActive(true);
                Singleton<CharacterController>.Instance.SetGravity(true);
                Singleton<LevelManager>.Instance.Reset();
                for (int i = 0; i < 5; i++)
                {

                    Singleton<LevelManager>.Instance.Spawn();
                }

                for (int j = 0; j < 2; j++)
                {

                    Singleton<BackgroundManager>.Instance.Spawn(BackgroundManager.EnumBGLayer.LAYER_1);
                }

                Instance.m_goRootAll.SetActive(true);



            }

            // Returns to the same title state that Start sets up, and also tags the home screen
            // and calls OnEnter_HomeScreen.
            if (button.m_buttonId == "btn_home")
            {

                Singleton<OGAnalytics>.Instance.TagScreen(OGConstant.ScreenHome);

                Singleton<OGRoot>.Instance.OnEnter_HomeScreen();

                Singleton<MileageSystemManager>.Instance.Reset();
                Singleton<LevelManager>.Instance.m_labelScore.gameObject.SetActive(true);

                Instance.Reset();
                Singleton<CharacterController>.Instance.Reset();
                Singleton<LevelManager>.Instance.Reset();
                Singleton<CharacterController>.Instance.SetGravity(false);
                // With IsGameOver true, LateUpdate stops polling touches and the pause button is
                // ignored.
                Singleton<CharacterController>.Instance.IsGameOver = true;
                Singleton<OGameMgr>.Instance.ShowPopup("OPopupTitle");
                Instance.m_tDummyUniRoot.localPosition = Vector2.zero;
                Singleton<CharacterController>.Instance.m_bStartScreen = true;
                // The score label object is activated above while m_goScore is hidden here; the
                // two are separate objects.
                Singleton<LevelManager>.Instance.m_goScore.SetActive(false);


                // Re-syncs both toggle pairs with the stored audio flags.
                SetBGMSFX();

            }

            Debug.Log(button.m_buttonId);

        }

        public override void OnButtonDown(OButton button)
        {
            // A left tap calls UpdateGoDirection(true) and a right tap calls
            // UpdateGoDirection(false); these fire on press, not release.
            if (button.m_buttonId == "btnTap_Left" || button.m_buttonId == "btnTap_Right")
            {
                if (button.m_buttonId == "btnTap_Left")
                {
                    Singleton<CharacterController>.Instance.UpdateGoDirection(true);
                }
                if (button.m_buttonId == "btnTap_Right")
                {
                    Singleton<CharacterController>.Instance.UpdateGoDirection(false);
                }
            }
        }

        void Start()
        {
            // Assigned first so that the rest of this method and the popups can use Instance.
            Instance = this;

            // Sets the title state: game over, title popup shown, dummy root zeroed, gravity off,
            // start-screen flag set and score hidden.
            Singleton<CharacterController>.Instance.IsGameOver = true;
            Singleton<OGameMgr>.Instance.ShowPopup("OPopupTitle");
            Instance.m_tDummyUniRoot.localPosition = Vector2.zero;
            Singleton<CharacterController>.Instance.SetGravity(false);
            Singleton<CharacterController>.Instance.m_bStartScreen = true;
            Singleton<LevelManager>.Instance.m_goScore.SetActive(false);
            // The root stays hidden until a Start, Retry or unlock press reactivates it.
            m_goRootAll.SetActive(false);


        }

        public void PlayBGM()
        {
            Singleton<OAudioMgr>.Instance.PlayBGM(m_BGM, true);
        }
        /// <summary>
        /// Clears only the two touch vectors; the character and level have their own Reset calls.
        /// </summary>
        public void Reset()
        {
            m_vLastTouchPosition = Vector2.zero;
            m_vRelativeTouchPosition = Vector2.zero;
        }

        void Update()
        {


        }

        /// <summary>
        /// Runs after every Update in the frame. It returns while IsGameOver is set, so steering
        /// input is read only during a live run.
        /// </summary>
        void LateUpdate()
        {

            if (Singleton<CharacterController>.Instance.IsGameOver)
                return;

            UpdateTouchSpriteDown();

        }

        /// <summary>
        /// On touch-down both vectors take the down position. While the touch is held and not yet
        /// released, the current position goes to UpdatePositionOnSwipe and becomes the new last
        /// position.
        /// </summary>
        void UpdateTouchSwipe()
        {
            if (Singleton<OInputMgr>.Instance.getTouchCount() == 0)
                return;


            if (Singleton<OInputMgr>.Instance.isTouchDown())
            {
                m_vLastTouchPosition = m_vRelativeTouchPosition = Singleton<OInputMgr>.Instance.getTouchDownPos();
            }
            else if (!Singleton<OInputMgr>.Instance.isTouchUp())
            {
                Vector2 vCurrTouchPos = Singleton<OInputMgr>.Instance.getTouchDownPos();



                Singleton<CharacterController>.Instance.UpdatePositionOnSwipe(vCurrTouchPos);

                m_vLastTouchPosition = vCurrTouchPos;


            }
        }


        void UpdateTouchSpriteDown()
        {
            // Also bails out on the start screen, even when IsGameOver is false.
            if (Singleton<CharacterController>.Instance.IsGameOver || Singleton<CharacterController>.Instance.m_bStartScreen)
                return;

            if (Singleton<OInputMgr>.Instance.getTouchCount() == 0)
            {
                // With no touch, m_fDir is set to 0, so the steering value does not carry over
                // from the last frame.
                Singleton<CharacterController>.Instance.m_fDir = 0;
                return;
            }



            // The left button is tested first, so if both buttons are touched, left wins.
            if (Singleton<OInputMgr>.Instance.isSpriteTouch(m_btnLeft.gameObject))
            {
                Singleton<CharacterController>.Instance.UpdateGoDirection(true);
            }
            else if (Singleton<OInputMgr>.Instance.isSpriteTouch(m_btnRight.gameObject))
            {
                Singleton<CharacterController>.Instance.UpdateGoDirection(false);
            }

        }



    }
}
