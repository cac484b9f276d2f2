/*
 * Holds only the sampling structure chosen for a video stream.
 */
namespace Alleza.Display
{
    public class VideoStream
    {
        private SamplingStructures _streamFormat;
        public SamplingStructures StreamFormat { get { return _streamFormat; } set { _streamFormat = value; } }
    }
}
