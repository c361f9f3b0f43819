/*
 * Runs the converter end to end against the real ffmpeg and ffprobe programs. Each test builds a
 * three-second clip in a fresh temp folder and points SaveTo at that folder. It then converts the
 * clip and checks the output file, or checks that Finished never fired. xUnit creates a new
 * instance for each test, so the constructor and Dispose bracket every test.
 */
using System;
using System.IO;
using System.Threading;
using ConverterProject.ConverterTools;
using Xunit;

namespace ConverterProject.Tests
{
    public class ConverterTests : IDisposable
    {
        private string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private string _clip;

        public ConverterTests()
        {
            Directory.CreateDirectory(_folder);
            _clip = Path.Combine(_folder, "clip.avi");
            // The lavfi test pattern and sine tone give a 3-second 640x480 clip with both video
            // and audio. That gives the AAC check a source audio stream to convert.
            Run("ffmpeg", "-nostdin -v error -y -f lavfi -i testsrc=duration=3:size=640x480:rate=25 -f lavfi -i sine=duration=3 -c:v mpeg4 -c:a pcm_s16le \"" + _clip + "\"");
            // Settings stores the chosen folder with a trailing separator.
            new RegistryTools().Write("SaveTo", _folder + Path.DirectorySeparatorChar);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Fails the test unless the program exits with 0. Only standard output is read, so
        /// ffprobe's csv result comes back with its trailing newline trimmed.
        /// </summary>
        private static string Run(string program, string arguments)
        {
            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo(program, arguments);
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            using (System.Diagnostics.Process process = System.Diagnostics.Process.Start(startInfo))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
                return output.Trim();
            }
        }

        [Fact]
        public void ConvertsToFormatSizeInSaveToFolder()
        {
            ManualResetEvent finished = new ManualResetEvent(false);
            int lastProgress = -1;
            using (IVideoConverter converter = AndroidVideoFormat.android480x320.MakeConverter(_clip))
            {
                converter.ConvertProgress += (sender, e) => lastProgress = e.Progress;
                converter.Finished += (sender, e) => finished.Set();
                converter.Start();
                // Finished is raised on the converter's background reader thread, so the test
                // blocks on the event for up to 60 seconds.
                Assert.True(finished.WaitOne(TimeSpan.FromSeconds(60)));
            }
            // The last reported progress must be above zero, so at least one ffmpeg time line
            // arrived after the duration was known.
            Assert.InRange(lastProgress, 1, 100);
            string mp4 = Path.Combine(_folder, "clip_480x320.mp4");
            Assert.Equal("h264,480,320,yuv420p", Run("ffprobe", "-v error -select_streams v:0 -show_entries stream=codec_name,pix_fmt,width,height -of csv=p=0 \"" + mp4 + "\""));
            Assert.Equal("aac", Run("ffprobe", "-v error -select_streams a:0 -show_entries stream=codec_name -of csv=p=0 \"" + mp4 + "\""));
        }

        [Fact]
        public void CancelledConversionRaisesNoFinished()
        {
            bool finished = false;
            using (IVideoConverter converter = AndroidVideoFormat.android1280x800.MakeConverter(_clip))
            {
                converter.Finished += (sender, e) => finished = true;
                converter.Start();
                converter.Cancel();
                // The sleep gives a late Finished time to arrive before the check runs.
                Thread.Sleep(3000);
            }
            Assert.False(finished);
        }
    }
}
