/// <summary>
/// Plain enumerations with no explicit values, so each member takes its declaration index starting
/// at zero. In every enum that has a None or NONE member it is listed first, so it is the value an
/// unassigned field of that type holds.
/// </summary>
public enum AnchorX
{
    None,
    Center,
    Left,
    Right,
}

public enum AnchorY
{
    None,
    Center,
    Top,
    Bottom,
}

public enum CsAppStatus
{
    PreparingAd,
    ReadyToServe,
    LimitReached,
    Installed,
}

public enum LABEL_FONT
{
    PRIMARY,
    SECONDARY,
}

public enum LABEL_SIZE
{
    SMALL,
    MEDIUM,
    LARGE,
}

public enum OAD_BANNER_CACHE_STATE
{
    NONE,
    INIT,
    PENDING,
    FAIL,
    SUCCESS,
}

internal enum OAD_BANNER_POSITION
{
    TOP,
    BOTTOM,
}

public enum OAD_BANNER_TYPE
{
    NONE,
    INMOBI,
}

/// <summary>
/// EXPIRED is the one member beyond the banner cache states, so it has the value 5.
/// </summary>
public enum OAD_INTERSTITIAL_CACHE_STATE
{
    NONE,
    INIT,
    PENDING,
    FAIL,
    SUCCESS,
    EXPIRED,
}

public enum OAD_INTERSTITIAL_TYPE
{
    NONE,
    INMOBI,
}

public enum OBannerAdPlacement
{
    None,
    Top,
    Bottom,
}

/// <summary>
/// Internal, so only code in the same assembly can use it.
/// </summary>
internal enum RateUsStates
{
    START,
    ANIMATE_HAND,
    RATE_US,
    DONE,
}

public enum SORTING_LAYER
{
    DEFAULT,
    UI,
    POPUP,
    NOTIFICATION,
}

internal enum ScrollStates
{
    IDLE,
    START,
    ONGOING,
    DONE,
}
