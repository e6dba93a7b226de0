/*
 * Contract for objects advanced by time and attached to a WorldClock.
 */
namespace DragonBones {
    /**
         * @private
         */
    public interface IAnimatable {
        void AdvanceTime(float passedTime);
        WorldClock clock { get; set; }
        
    }
}
