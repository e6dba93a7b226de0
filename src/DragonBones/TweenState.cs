/*
 * Three states valued 0 to 2; None is the default.
 */
namespace DragonBones
{
    /**
         * @private
         */
    internal enum TweenState {
        None = 0,
        Once = 1,
        Always = 2
    }
}
