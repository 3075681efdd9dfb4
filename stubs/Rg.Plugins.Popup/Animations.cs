// Stand-in for Rg.Plugins.Popup's animations: settings only, nothing is animated.

namespace Rg.Plugins.Popup.Animations
{
    /// <summary>
    /// An animation that a popup page can be given.
    /// </summary>
    public interface IPopupAnimation
    {
    }

    /// <summary>
    /// The sides a popup can move in from and out to.
    /// </summary>
    public enum MoveAnimationOptions
    {
        /// <summary>No move: the popup stays centred.</summary>
        Center,
        /// <summary>From or to the left edge.</summary>
        Left,
        /// <summary>From or to the right edge.</summary>
        Right,
        /// <summary>From or to the top edge.</summary>
        Top,
        /// <summary>From or to the bottom edge.</summary>
        Bottom
    }

    /// <summary>
    /// Moves the popup in from one side and out to another.
    /// </summary>
    public class MoveAnimation : IPopupAnimation
    {
        /// <summary>
        /// The side the popup comes in from.
        /// </summary>
        public MoveAnimationOptions PositionIn { get; set; }

        /// <summary>
        /// The side the popup goes out to.
        /// </summary>
        public MoveAnimationOptions PositionOut { get; set; }
    }
}
