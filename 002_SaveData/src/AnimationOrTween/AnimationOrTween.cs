/*
 * Playback direction and enable or disable settings; Reverse is -1, Forward 1 and Toggle 0, and
 * the disable conditions reuse those signs.
 */
namespace AnimationOrTween {
    public enum Direction : int {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    public enum DisableCondition : int {
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }

    public enum EnableCondition : int {
        DoNothing = 0,
        EnableThenPlay = 1,
    }
}
