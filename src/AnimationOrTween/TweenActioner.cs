using UnityEngine;

namespace AnimationOrTween
{
    /// <summary>
    /// What to do when the "when" condition happens.
    /// </summary>

    public enum Trigger
    {
        /// <summary>
        /// Members are numbered by position, so inserting one shifts every serialized choice after
        /// it.
        /// </summary>
        OnClick,
        OnHover,
        OnPress,
        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,
        OnActivate,
        OnActivateTrue,
        OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse,
    }

    /// <summary>
    /// Direction to play the animation in.
    /// </summary>

    public enum Direction
    {
        /// <summary>
        /// The sign gives the play direction, and zero means reverse whatever played last.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    /// <summary>
    /// When to enable an object, if ever.
    /// </summary>

    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1,
    }

    /// <summary>
    /// What to do when the animation finishes.
    /// </summary>

    public enum DisableCondition
    {
        /// <summary>
        /// Signs match Direction: -1 disables after a reverse play and 1 after a forward play.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }
}
