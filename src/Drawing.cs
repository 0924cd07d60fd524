#undef JP_RELEASE
using System;
using System.Collections.Generic;

namespace Shmup {
    public class Drawable {
        /// <summary>
        /// Higher values sort later. This getter returns the assigned depth, 0 by default;
        /// subclasses override it to sort by their position.
        /// </summary>
        public virtual int drawDepth {get{return depth;}set{depth = value;}} // The lowest values will be drawn at the bottom (top of z-order)
        int depth = 0;
        public int drawX = 0;
        public int drawY = 0;
    }

    /// <summary>
    /// Sorts ascending by drawDepth. Ties return 0, and List.Sort is not stable, so equal-depth
    /// items can swap order between frames.
    /// </summary>
    public class SortDrawable : IComparer<Drawable> {
        public Int32 Compare(Drawable a, Drawable b) {
            if (a.drawDepth > b.drawDepth)
                return 1;
            if (a.drawDepth < b.drawDepth)
                return -1;
            else
                return 0;
        }
    }
}
