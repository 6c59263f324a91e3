namespace DORVINIX.Mobile.Core.Message.Video
{
    /// <summary>
    /// Frame size of a video stream, in pixels.
    /// </summary>
    public class VideoDimensions
    {
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
