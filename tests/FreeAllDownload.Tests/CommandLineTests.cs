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
            Assert.Contains("AutoDownload=True\n", output);
            Assert.Contains("UrlsFilePath=(null)\n", output);
        }
    }
}
