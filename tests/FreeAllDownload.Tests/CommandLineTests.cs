using Xunit;

namespace FreeAllDownload.Tests
{
    public class CommandLineTests
    {
        [Fact]
        public void SwitchesAreReadFromTheCommandLine()
        {
            string output = ChildProcess.Run("-url", "http://a/1", "http://b/2", "-dir", "/tmp/\"out\"", "-f", "3", "-exit", "-url", "http://c/3");

            // "-url" joins its words; a key given twice keeps the first value.
            Assert.Contains("Urls=http://a/1 http://b/2\n", output);
            Assert.Contains("OutputDir=/tmp/out\n", output);
            Assert.Contains("PresetDIndex=3\n", output);
            Assert.Contains("Exit=True\n", output);
            Assert.Contains("AutoDownload=False\n", output);
            Assert.Contains("UrlsFilePath=(null)\n", output);
        }

        /// <summary>-quality n and -f n take the n-th preset for n up to the number of presets; a larger n is ignored.</summary>
        [Fact]
        public void PresetSwitchesTakeTheNthPresetAndIgnoreOneOutOfRange()
        {
            Assert.Contains("Preset=1\nQuality=1\n", ChildProcess.Run("-quality", "2", "-f", "2"));
            Assert.Contains("Preset=0\nQuality=0\n", ChildProcess.Run("-quality", "99", "-f", "99"));
        }
    }
}
