using System;

namespace DelveDeeper.Utilities
{
    /// <summary>
    /// Counts the calls made each second; called once a drawn frame, that is the frame rate.
    /// </summary>
    public static class FrameCounter
    {
        private static int lastTick = Environment.TickCount;
        private static int frames;
        private static int frameRate;

        public static int CalculateFrameRate()
        {
            if (Environment.TickCount - lastTick >= 1000)
            {
                frameRate = frames;
                frames = 0;
                lastTick = Environment.TickCount;
            }
            frames++;
            return frameRate;
        }
    }
}
