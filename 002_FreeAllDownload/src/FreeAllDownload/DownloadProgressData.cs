/*
 * Carries one progress report as three numbers, progress, elapsed time and speed, which the
 * constructor sets together.
 */
namespace FreeAllDownload
{
    public class DownloadProgressData
    {
        public double dProgress;
        public double dElapsedTime;
        public double dSpeed;

        public DownloadProgressData(double progress, double elapsedTime, double speed)
        {
            dProgress = progress;
            dElapsedTime = elapsedTime;
            dSpeed = speed;
        }
    }
}
