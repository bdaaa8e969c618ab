/*
 * Allocates five int arrays, all sized by count, and keeps the UnitView array that is passed in as
 * given; the class exposes no members beyond its constructor.
 */
using AnimationEngine;

namespace Audio {
    internal class ChannelBuffers {
        private int[] _bufferA;
        private int[] _bufferB;
        private int[] _bufferC;
        private int[] _bufferD;
        private int[] _bufferE;
        private UnitView[] _views;

        public ChannelBuffers(int count,UnitView[] views) {
            _bufferA = new int[count];
            _bufferB = new int[count];
            _bufferC = new int[count];
            _bufferD = new int[count];
            _bufferE = new int[count];
            _views = views;
        }
    }
}
