using System;

namespace ConverterProject.ConverterTools
{
    /// <summary>
    /// Converts one file. Start runs the conversion in the background and raises Output for each
    /// line the converting process writes, ConvertProgress as it goes and Finished when it ends.
    /// After Cancel, Finished is not raised.
    /// </summary>
    public interface IVideoConverter : IDisposable
    {
        event EventHandler<ProcessOutputArgs> Output;
        event EventHandler<VideoConvertProgressArgs> ConvertProgress;
        event EventHandler<EventArgs> Finished;
        void Start();
        void Cancel();
    }
}
