/*
 * Pairs a pixel width and height with a factory that hands both, along with a source path, to a
 * new FfmpegVideoConverter.
 */
namespace ConverterProject.ConverterTools
{
    /// <summary>
    /// A target size in pixels.
    /// </summary>
    public class ConversionFormat
    {
        public ConversionFormat(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }

        /// <summary>
        /// Each call returns a new converter, and the caller must dispose it.
        /// </summary>
        public IVideoConverter MakeConverter(string file)
        {
            return new FfmpegVideoConverter(file, this);
        }
    }
}
