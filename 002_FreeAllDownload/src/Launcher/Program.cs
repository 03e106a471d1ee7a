/*
 * Launcher entry point that hands startup to AppLauncher.Run on an STA thread.
 */
namespace Launcher {
	internal static class Program {
		[System.STAThread]
		static void Main() {
			AppLauncher.Run();
		}
	}
}
