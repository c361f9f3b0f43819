/*
 * Holds one shared, read-only ConversionFormat for each AndroidDevice size. Calling MakeConverter
 * on one of them builds the ffmpeg converter that scales a source file to that width and height.
 */
namespace ConverterProject.ConverterTools
{
    /// <summary>
    /// The ten target sizes, one for each AndroidDevice value.
    /// </summary>
    public static class AndroidVideoFormat
    {
        /// <summary>
        /// Each field is created once, when the class is first used, and every caller shares it.
        /// Width and Height have private setters, so these sizes stay fixed after construction.
        /// </summary>
        public static readonly ConversionFormat android1280x800 = new ConversionFormat(1280, 800);
        public static readonly ConversionFormat android1280x720 = new ConversionFormat(1280, 720);
        public static readonly ConversionFormat android960x540 = new ConversionFormat(960, 540);
        public static readonly ConversionFormat android854x480 = new ConversionFormat(854, 480);
        public static readonly ConversionFormat android800x480 = new ConversionFormat(800, 480);
        public static readonly ConversionFormat android720x480 = new ConversionFormat(720, 480);
        public static readonly ConversionFormat android640x480 = new ConversionFormat(640, 480);
        public static readonly ConversionFormat android480x320 = new ConversionFormat(480, 320);
        public static readonly ConversionFormat android400x240 = new ConversionFormat(400, 240);
        public static readonly ConversionFormat android320x240 = new ConversionFormat(320, 240);
    }
}
