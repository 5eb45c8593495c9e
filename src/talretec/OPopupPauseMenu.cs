/*
 * This is the pause popup. Start syncs its two toggles with the stored audio flags. Escape and
 * resume hide the popup, restore Time.timeScale to 1 and show the scene root. Retry restarts a run
 * in the same order as the main scene's Retry, and home returns to the title state. The sfx and
 * bgm buttons apply each toggle's state to OAudioMgr and store it in gameDb.
 */
using UnityEngine;

namespace talretec
{
    public class OPopupPauseMenu : OPopupScene
    {

        /// <summary>
        /// Read on each sfx or bgm press; Start sets their initial state from gameDb.
        /// </summary>
        public OSpriteToggleButton toggleSfx;
        public OSpriteToggleButton toggleBgm;

        void Start()
        {

            // Runs once when the popup object starts, so later changes to the stored flags reach
            // these toggles only through other code.
            toggleBgm.Toggle(Singleton<OGDatastore>.Instance.gameDb.ROUND9_BGM_TOGGLE);
            toggleSfx.Toggle(Singleton<OGDatastore>.Instance.gameDb.ROUND9_SFX_TOGGLE);

        }

        void Update()
        {


        }


        /// <summary>
        /// Unlike btn_resume, escape does not call SetPaused(false); it only hides the popup,
        /// restores time and shows the root.
        /// </summary>
        public override void OnKeycodeEscape()
        {

            Singleton<OGameMgr>.Instance.HidePopup();
            Time.timeScale = 1;
            OMainGameScene.Instance.m_goRootAll.SetActive(true);
        }

        public override void OnButtonUp(OButton button)
        {
            if (button.m_buttonId == "btn_Retry")
            {
                // Requires OG.analyticsDb to be assigned, since its retry counter is incremented.
                OG.analyticsDb.playerAttributes.retries++;
                Singleton<OGAnalytics>.Instance.TagScreen(OGConstant.ScreenInGame);
                Singleton<LevelManager>.Instance.m_goScore.SetActive(true);

                OMainGameScene.Instance.Reset();
                // The popup is hidden before the reset, and time is set back to 1 only after the
                // respawn and the root reactivation.
                Singleton<OGameMgr>.Instance.HidePopup();
                Singleton<CharacterController>.Instance.Reset();
                Singleton<CharacterController>.Instance.gameObject.SetActive(true);
                Singleton<CharacterController>.Instance.SetGravity(true);
                Singleton<LevelManager>.Instance.Reset();
                // As in the main scene, the level and character are reset first, then five
                // LevelManager spawns and two LAYER_1 background spawns follow.
                for (int i = 0; i < 5; i++)
                {

                    Singleton<LevelManager>.Instance.Spawn();
                }

                for (int j = 0; j < 2; j++)
                {

                    Singleton<BackgroundManager>.Instance.Spawn(BackgroundManager.EnumBGLayer.LAYER_1);
                }

                OMainGameScene.Instance.m_goRootAll.SetActive(true);

                Time.timeScale = 1;

            }
            if (button.m_buttonId == "btn_home")
            {
                Singleton<OGAnalytics>.Instance.TagScreen(OGConstant.ScreenHome);
                Singleton<OGRoot>.Instance.OnEnter_HomeScreen();
                Singleton<LevelManager>.Instance.m_labelScore.gameObject.SetActive(true);
                // Hides the pause popup before the title popup is shown below.
                Singleton<OGameMgr>.Instance.HidePopup();

                OMainGameScene.Instance.Reset();
                Singleton<CharacterController>.Instance.Reset();
                Singleton<LevelManager>.Instance.Reset();
                Singleton<CharacterController>.Instance.SetGravity(false);
                Singleton<CharacterController>.Instance.IsGameOver = true;
                Singleton<OGameMgr>.Instance.ShowPopup("OPopupTitle");
                OMainGameScene.Instance.m_tDummyUniRoot.localPosition = Vector2.zero;
                Singleton<CharacterController>.Instance.m_bStartScreen = true;
                Singleton<LevelManager>.Instance.m_goScore.SetActive(false);

                // Restores normal time; this path does not otherwise clear the 0 scale set by the
                // pause.
                Time.timeScale = 1;

                // Re-syncs both toggle pairs in the main scene with the stored flags.
                OMainGameScene.Instance.SetBGMSFX();
            }
            if (button.m_buttonId == "btn_sfx")
            {


                // The toggle's m_isToggled is applied to OAudioMgr and also written to
                // ROUND9_SFX_TOGGLE, so the title popup and SetBGMSFX read the same value.
                Singleton<OAudioMgr>.Instance.SetEnabledSFX(toggleSfx.m_isToggled);
                Singleton<OGDatastore>.Instance.gameDb.ROUND9_SFX_TOGGLE = toggleSfx.m_isToggled;
                Debug.Log("SFX: " + toggleSfx.m_isToggled);
            }

            if (button.m_buttonId == "btn_bgm")
            {
                Singleton<OAudioMgr>.Instance.SetEnabledBGM(toggleBgm.m_isToggled);
                Singleton<OGDatastore>.Instance.gameDb.ROUND9_BGM_TOGGLE = toggleBgm.m_isToggled;
                // Turning music on also restarts it through the main scene's clip; turning it off
                // relies on SetEnabledBGM alone.
                if (toggleBgm.m_isToggled)
                    OMainGameScene.Instance.PlayBGM();

                Debug.Log("BGM: " + toggleBgm.m_isToggled);
            }

            if (button.m_buttonId == "btn_resume")
            {
                // Calls SetPaused(false), then sets time, the popup and the root directly as well.
                Singleton<OGameMgr>.Instance.SetPaused(false);
                Time.timeScale = 1;
                Singleton<OGameMgr>.Instance.HidePopup();
                OMainGameScene.Instance.m_goRootAll.SetActive(true);


            }




        }



    }
}
