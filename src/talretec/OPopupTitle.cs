/*
 * This is the title popup. Start applies the stored audio flags both to its toggles and to
 * OAudioMgr, and plays music if it is enabled. The Start button begins a run and records the
 * selected character index. The download, left and right buttons drive MileageSystemManager's
 * selection and unlocking, and info opens the About popup. The sfx and bgm buttons work as in the
 * pause menu, and escape does nothing on this screen.
 */
using UnityEngine;

namespace talretec
{
    public class OPopupTitle : OPopupScene
    {



        public OSpriteToggleButton toggleSfx;
        public OSpriteToggleButton toggleBgm;

        void Start()
        {

            // The toggles are set before their m_isToggled is read below, so the audio manager
            // receives the stored values.
            toggleBgm.Toggle(Singleton<OGDatastore>.Instance.gameDb.ROUND9_BGM_TOGGLE);
            toggleSfx.Toggle(Singleton<OGDatastore>.Instance.gameDb.ROUND9_SFX_TOGGLE);

            Singleton<OAudioMgr>.Instance.SetEnabledBGM(toggleBgm.m_isToggled);
            Singleton<OAudioMgr>.Instance.SetEnabledSFX(toggleSfx.m_isToggled);
            // PlayBGM goes through OMainGameScene.Instance, which is assigned in the main scene's
            // Start; that Start must have run first.
            if (toggleBgm.m_isToggled)
                OMainGameScene.Instance.PlayBGM();

        }
        public override void OnKeycodeEscape()
        {


        }

        void Update()
        {


        }
        public override void OnButtonUp(OButton button)
        {
            // The same restart order as Retry, minus the retry counter. The popup is hidden after
            // the touch reset and before the character reset.
            if (button.m_buttonId == "btn_Start")
            {
                Singleton<OGAnalytics>.Instance.TagScreen(OGConstant.ScreenInGame);
                Singleton<LevelManager>.Instance.m_goScore.SetActive(true);

                OMainGameScene.Instance.Reset();
                Singleton<OGameMgr>.Instance.HidePopup();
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

                OMainGameScene.Instance.m_goRootAll.SetActive(true);

                // Saved after the run starts: the current character index from
                // MileageSystemManager goes into ROUND9_GAME_LASTUSED.
                Singleton<OGDatastore>.Instance.gameDb.ROUND9_GAME_LASTUSED = Singleton<MileageSystemManager>.Instance.m_nCharIndex;
            }
            // Asks MileageSystemManager to unlock the currently selected entry.
            if (button.m_buttonId == "btn_download")
            {
                Singleton<MileageSystemManager>.Instance.UnlockCurrent();
            }

            // These two ids use hyphens, unlike the others; the names must match the button ids
            // exactly.
            if (button.m_buttonId == "btn-left")
            {
                Singleton<MileageSystemManager>.Instance.Prev();
            }
            if (button.m_buttonId == "btn-right")
            {
                Singleton<MileageSystemManager>.Instance.Next();
            }

            // Opens the About popup; it returns to the title through its own escape and home
            // handlers.
            if (button.m_buttonId == "btn_info")
            {
                Singleton<OGameMgr>.Instance.ShowPopup("OPopupAbout");
            }


            // Writes the same ROUND9_SFX_TOGGLE flag as the pause menu, so both screens share one
            // stored value.
            if (button.m_buttonId == "btn_sfx")
            {

                Singleton<OAudioMgr>.Instance.SetEnabledSFX(toggleSfx.m_isToggled);
                Singleton<OGDatastore>.Instance.gameDb.ROUND9_SFX_TOGGLE = toggleSfx.m_isToggled;
                Debug.Log("SFX: " + toggleSfx.m_isToggled);
            }

            if (button.m_buttonId == "btn_bgm")
            {
                Singleton<OAudioMgr>.Instance.SetEnabledBGM(toggleBgm.m_isToggled);
                Singleton<OGDatastore>.Instance.gameDb.ROUND9_BGM_TOGGLE = toggleBgm.m_isToggled;
                // Turning music on starts the main scene's clip; turning it off relies on
                // SetEnabledBGM alone.
                if (toggleBgm.m_isToggled)
                    OMainGameScene.Instance.PlayBGM();

                Debug.Log("BGM: " + toggleBgm.m_isToggled);
            }


        }

    }
}
