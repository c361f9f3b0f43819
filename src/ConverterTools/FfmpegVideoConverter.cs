using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace ConverterProject.ConverterTools
{
    /// <summary>
    /// Converts one file with ffmpeg into an MP4 that Android phones play: H.264 in yuv420p at the
    /// format's size, with AAC audio. The result goes to the SaveTo folder as
    /// "&lt;name&gt;_&lt;width&gt;x&lt;height&gt;.mp4". ffmpeg.exe is taken from beside the program when it is
    /// there, otherwise "ffmpeg" from PATH.
    /// </summary>
    public class FfmpegVideoConverter : IVideoConverter
    {
        private static readonly Regex _durationPattern = new Regex(@"Duration: (\d+:\d+:\d+\.\d+)");
        private static readonly Regex _timePattern = new Regex(@"time=(\d+:\d+:\d+\.\d+)");

        private string _file;
        private ConversionFormat _format;
        private RegistryTools _reg = new RegistryTools();
        private System.Diagnostics.Process _process;
        private StreamReader _error;
        private TimeSpan _duration = TimeSpan.Zero;
        private volatile bool _cancelled;

        public event EventHandler<ProcessOutputArgs> Output;
        public event EventHandler<VideoConvertProgressArgs> ConvertProgress;
        public event EventHandler<EventArgs> Finished;

        public FfmpegVideoConverter(string file, ConversionFormat format)
        {
            _file = file;
            _format = format;
        }

        public void Start()
        {
            string saveTo;
            try
            {
                saveTo = _reg.Read("SaveTo").ToString();
            }
            catch (Exception)
            {
                saveTo = _reg.GetMyDocs();
            }
            string size = _format.Width + "x" + _format.Height;
            string output = Path.Combine(saveTo, Path.GetFileNameWithoutExtension(_file) + "_" + size + ".mp4");

            string ffmpeg = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ffmpeg.exe");
            if (!File.Exists(ffmpeg))
            {
                ffmpeg = "ffmpeg";
            }
            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo(ffmpeg,
                "-nostdin -y -i \"" + _file + "\" -vf scale=" + _format.Width + ":" + _format.Height +
                " -c:v libx264 -pix_fmt yuv420p -c:a aac \"" + output + "\"");
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            startInfo.RedirectStandardError = true;
            _process = System.Diagnostics.Process.Start(startInfo);
            _error = _process.StandardError;

            System.Threading.Thread reader = new System.Threading.Thread(ReadOutput);
            reader.IsBackground = true;
            reader.Start();
        }

        /// <summary>
        /// Reads what ffmpeg writes until it exits, then raises Finished unless cancelled. ffmpeg
        /// ends its progress lines with '\r' alone, so both '\r' and '\n' end a line. Once
        /// cancelled, the process is left alone, since the caller may already have disposed it.
        /// </summary>
        private void ReadOutput()
        {
            StringBuilder line = new StringBuilder();
            int c;
            while ((c = _error.Read()) != -1)
            {
                if (c == '\r' || c == '\n')
                {
                    if (line.Length > 0)
                    {
                        OnLine(line.ToString());
                        line.Clear();
                    }
                }
                else
                {
                    line.Append((char)c);
                }
            }
            if (line.Length > 0)
            {
                OnLine(line.ToString());
            }
            if (_cancelled)
            {
                return;
            }
            _process.WaitForExit();
            if (Finished != null)
            {
                Finished(this, EventArgs.Empty);
            }
        }

        private void OnLine(string line)
        {
            if (_cancelled)
            {
                return;
            }
            if (Output != null)
            {
                Output(this, new ProcessOutputArgs(line));
            }
            Match match = _durationPattern.Match(line);
            if (match.Success && _duration == TimeSpan.Zero)
            {
                _duration = TimeSpan.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
                return;
            }
            match = _timePattern.Match(line);
            if (match.Success && _duration > TimeSpan.Zero && ConvertProgress != null)
            {
                TimeSpan time = TimeSpan.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
                int percent = (int)(time.TotalMilliseconds * 100 / _duration.TotalMilliseconds);
                ConvertProgress(this, new VideoConvertProgressArgs(Math.Min(100, percent)));
            }
        }

        public void Cancel()
        {
            _cancelled = true;
            try
            {
                if (_process != null && !_process.HasExited)
                {
                    _process.Kill();
                }
            }
            catch (InvalidOperationException)
            {
                // ffmpeg exited between the check and the kill.
            }
        }

        public void Dispose()
        {
            if (_process != null)
            {
                _process.Dispose();
            }
        }
    }
}
