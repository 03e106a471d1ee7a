using Xunit;

namespace FreeAllDownload.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void MainStartsAndShows()
        {
            Main main = Ui.Run(() => { var m = new Main(); m.Show(); return m; });
            try
            {
                Assert.True(Ui.WaitFor(() => main.Visible && main.IsHandleCreated));
            }
            finally
            {
                Ui.Run(() => main.Close());
            }
        }
    }
}
