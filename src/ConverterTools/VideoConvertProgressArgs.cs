using System;

namespace ConverterProject.ConverterTools
{
    public class VideoConvertProgressArgs : EventArgs
    {
        public VideoConvertProgressArgs(int progress)
        {
            Progress = progress;
        }

        /// <summary>
        /// The percent done, from 0 to 100.
        /// </summary>
        public int Progress { get; private set; }
    }
}
