/*
 * This is the About popup. Its escape key and home button both return the game to the title state,
 * using the same steps as the main scene's Start. Those steps reset the scene, character and
 * level, turn gravity off, set the game-over and start-screen flags, show the title popup, zero
 * the dummy root and hide the score object. Neither path tags analytics or calls
 * OnEnter_HomeScreen, unlike the main scene's home button.
 */
using UnityEngine;

namespace talretec
{
    public class OPopupAbout : OPopupScene
    {

        void Start()
        {

        }

        void Update()
        {


        }

        public override void OnKeycodeEscape()
        {
            // Escape hides this popup before showing the title; the home button below goes
            // straight to ShowPopup without hiding first.
            Singleton<OGameMgr>.Instance.HidePopup();

            Singleton<LevelManager>.Instance.m_labelScore.gameObject.SetActive(true);

            OMainGameScene.Instance.Reset();
            Singleton<CharacterController>.Instance.Reset();
            Singleton<LevelManager>.Instance.Reset();
            Singleton<CharacterController>.Instance.SetGravity(false);
            Singleton<CharacterController>.Instance.IsGameOver = true;
            Singleton<OGameMgr>.Instance.ShowPopup("OPopupTitle");
            OMainGameScene.Instance.m_tDummyUniRoot.localPosition = Vector2.zero;
            Singleton<CharacterController>.Instance.m_bStartScreen = true;
            Singleton<LevelManager>.Instance.m_goScore.SetActive(false);
        }
        public override void OnButtonUp(OButton button)
        {
            // The same reset sequence as escape, minus the HidePopup call.
            if (button.m_buttonId == "btn_home")
            {
                Singleton<LevelManager>.Instance.m_labelScore.gameObject.SetActive(true);

                OMainGameScene.Instance.Reset();
                Singleton<CharacterController>.Instance.Reset();
                Singleton<LevelManager>.Instance.Reset();
                Singleton<CharacterController>.Instance.SetGravity(false);
                Singleton<CharacterController>.Instance.IsGameOver = true;
                Singleton<OGameMgr>.Instance.ShowPopup("OPopupTitle");
                OMainGameScene.Instance.m_tDummyUniRoot.localPosition = Vector2.zero;
                Singleton<CharacterController>.Instance.m_bStartScreen = true;
                Singleton<LevelManager>.Instance.m_goScore.SetActive(false);
            }
        }
    }
}
