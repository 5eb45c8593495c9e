using UnityEngine;

/// <summary>
/// A popup is a scene shown over the game scene by OGameMgr.ShowPopup; its GameObject's name is
/// the popup's name and it stays inactive until shown.
/// </summary>
public class OPopupScene : OGameScene
{
}
