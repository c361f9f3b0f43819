namespace ConverterProject
{
    /// <summary>
    /// The target chosen by one of MainWindow's ten format images. ConvertProcess maps each value
    /// to the AndroidVideoFormat of the same size.
    /// </summary>
    public enum AndroidDevice
    {
        android1280x800,
        android1280x720,
        android960x540,
        android854x480,
        android800x480,
        android720x480,
        android640x480,
        android480x320,
        android400x240,
        android320x240
    }
}
