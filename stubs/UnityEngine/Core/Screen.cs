// Stand-in for UnityEngine.Screen (the Unity engine is not available here).
namespace UnityEngine
{
    /// <summary>A 1920x1080 full-screen display at 60 Hz unless SetResolution changes it.</summary>
    public static class Screen
    {
        static int widthField = 1920, heightField = 1080, refreshRateField = 60;

        public static int width => widthField;

        public static int height => heightField;

        public static bool fullScreen { get; set; } = true;

        public static Resolution currentResolution => new Resolution { width = widthField, height = heightField, refreshRate = refreshRateField };

        /// <summary>
        /// A fixed list of three modes; Unity lists the display's own.
        /// </summary>
        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };

        public static void SetResolution(int width, int height, bool fullscreen) => SetResolution(width, height, fullscreen, 0);

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            // The new size shows at once; Unity applies it when the frame ends.
            widthField = width;
            heightField = height;
            fullScreen = fullscreen;
            if (preferredRefreshRate > 0) refreshRateField = preferredRefreshRate;
        }

        internal static void ResetScreen() => SetResolution(1920, 1080, true, 60);
    }
}
