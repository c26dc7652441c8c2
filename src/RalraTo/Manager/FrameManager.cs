namespace RalraTo.Manager
{
    /// <summary>
    /// Frame settings shared by the game.
    /// </summary>
    public class FrameManager
    {
        private static FrameManager _instance;

        public static FrameManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FrameManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Whether the render quality follows the frame rate, from SETTING_AUTO_RENDER.
        /// </summary>
        public bool AutoRender { get; set; }
    }
}
