/*
 * Starts the application as a single instance: a named mutex built from the assembly's short name
 * decides whether this process runs the main form or passes its command line to a copy that is
 * already running. The first instance shows a splash, hands the splash and an optional URL
 * argument to the main form, runs the message loop and turns any failure into an error dialog. A
 * later instance finds the other process by name, sends its arguments to that window with
 * WM_COPYDATA, brings it to the front and exits. Nearly every framework call goes through a
 * one-line wrapper below that casts its object arguments.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace Launcher {
	internal static class AppLauncher {
		/// <summary>
		/// Kept in a static field so the mutex stays referenced for as long as the first instance
		/// runs; other launches that open the same name then see createdNew as false.
		/// </summary>
		private static object instanceMutex;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void Run() {
			IntPtr crashHandle = default(IntPtr);
			// The crash handler is set up before visual styles are enabled and before any form or
			// resource is touched.
			AlnoZa.Utils.SystemHelper.createCrashHandler(ref crashHandle);
			// Both rendering settings must come before the first window is created, and
			// SetCompatibleTextRenderingDefault throws if a window already exists, so the splash
			// and main form are only built after this.
			EnableVisualStyles();
			SetCompatibleTextRenderingDefault(false);
			InitializeAppBootstrap();
			// Element 0 is the program's own path, so real arguments start at index 1.
			string[] args = (string[])GetCommandLineArgs();
			string appName = (string)GetAssemblyShortName(GetAssemblyName(GetExecutingAssembly()));
			FreeAllDownload.Main mainForm = null;
			AlnoZa.Utils.Splash splash = null;
			string mutexName = (string)ConcatTwoStrings(appName, DebugMessages.StringTable.GetString(47724));
			bool createdNew = true;
			// With initiallyOwned true, createdNew is true only for the process that created the
			// mutex, and then this process also owns it.
			instanceMutex = new System.Threading.Mutex(true, mutexName, out createdNew);
			if (createdNew) {
				try {
					// A missing resource or a bitmap that cannot be built is ignored, and splash
					// stays null; every later close checks for null.
					splash = AlnoZa.Utils.Splash.ShowSplash(appName, new System.Drawing.Bitmap((System.IO.Stream)OpenManifestResource(GetTypeFromHandle(typeof(AlnoZa.Resources.CommonData).TypeHandle).Assembly, DebugMessages.StringTable.GetString(47738))));
				} catch { }
				try {
					mainForm = new FreeAllDownload.Main();
					mainForm.SetSplash(splash);
					// Only the first real argument is looked at, and it becomes the main form's
					// URL only when it starts with one of two prefixes from the string table
					// (IndexOf returns 0); any other text is dropped.
					if (args.Length > 1) {
						string url = args[1];
						if (IndexOfText(url, DebugMessages.StringTable.GetString(47828)) == 0 || IndexOfText(url, DebugMessages.StringTable.GetString(47854)) == 0) {
							mainForm.m_sUrlFromTheCommandLine = url;
						}
					}
					RunMainForm(mainForm);
				} catch (AlnoZa.AppFxApi.CaughtAndHandledException) {
					if (splash != null) {
						CloseForm(splash);
					}
					mainForm = null;
				} catch (TypeLoadException e) {
					if (splash != null) {
						CloseForm(splash);
					}
					string message = (string)ConcatThreeStrings(GetSystemErrorCaption(), DebugMessages.StringTable.GetString(47874), GetExceptionMessage(e));
					AlnoZa.DialogForms.ShowRetCodeForm f = new AlnoZa.DialogForms.ShowRetCodeForm(AlnoZa.Utils.Programs.GetHumanName(appName), message, AlnoZa.DialogForms.ShowRetCodeForm.Mode.SystemError);
					SetFormIcon(f, FreeAllDownload.Properties.Resources.main_icon);
					f.ShowModal(null);
				} catch (Exception e) {
					if (splash != null) {
						CloseForm(splash);
					}
					AlnoZa.DialogForms.ShowRetCodeForm f = new AlnoZa.DialogForms.ShowRetCodeForm(AlnoZa.Utils.Programs.GetHumanName(appName), (string)GetExceptionMessage(e), AlnoZa.DialogForms.ShowRetCodeForm.Mode.InternalError);
					f.ProgramPageUrlSubstring = AlnoZa.Utils.Programs.GetProgramPageUrlSubstring(appName);
					SetFormIcon(f, FreeAllDownload.Properties.Resources.main_icon);
					f.ShowModal(null);
				}
				// The first instance ends here when the message loop or an error dialog returns,
				// so it never reaches the hand-off code below.
				return;
			}
			if (splash != null) {
				CloseForm(splash);
			}
			IntPtr hWnd = IntPtr.Zero;
			Process[] processes = (Process[])GetProcesses();
			// Takes the first process whose lowercased name matches the lowercased app name and
			// whose id is not this process; its MainWindowHandle may be zero, for example when it
			// has no main window.
			for (int i = 0; i < processes.Length; i++) {
				Process process = processes[i];
				if (!TextEquals(ToLowerText(GetProcessName(process)), ToLowerText(appName))) {
					continue;
				}
				if (GetProcessId(process) == GetProcessId(GetCurrentProcess())) {
					continue;
				}
				hWnd = GetMainWindowHandle(process);
				break;
			}
			// When no other window was found the arguments are dropped and the process just exits.
			if (AreHandlesDifferent(hWnd, IntPtr.Zero)) {
				string cmdLine = "";
				// Every argument, including the program path at index 0, is followed by the same
				// separator, so the text ends with that separator.
				for (int i = 0; i < args.Length; i++) {
					string arg = args[i];
					cmdLine = (string)ConcatThreeStrings(cmdLine, arg, DebugMessages.StringTable.GetString(47880));
				}
				byte[] bytes = (byte[])GetEncodedBytes(GetDefaultEncoding(), cmdLine);
				int length = bytes.Length;
				AlnoZa.Utils.WinApi.COPYDATASTRUCT cds = default(AlnoZa.Utils.WinApi.COPYDATASTRUCT);
				cds.dwData = ToIntPtr(100);
				cds.lpData = cmdLine;
				// The size is one byte past the encoded text, e.g. a command line that encodes to
				// 40 bytes gives cbData 41.
				cds.cbData = length + 1;
				// SendMessage blocks until the running copy's window
				// has handled it, so the text is still valid while that window reads it.
				AlnoZa.Utils.WinApi.SendMessage(hWnd, AlnoZa.Utils.WinApi.WM_COPYDATA, 0, ref cds);
				AlnoZa.Utils.WinApi.SetForegroundWindow(hWnd);
			}
			ExitApplication();
		}
		/// <summary>
		/// The wrappers below cast their object arguments to the expected type, so a value of
		/// another type throws InvalidCastException.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void EnableVisualStyles() {
			System.Windows.Forms.Application.EnableVisualStyles();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static void SetCompatibleTextRenderingDefault(bool e) {
			System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(e);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static  void InitializeAppBootstrap() {
			ResourceHost.AppBootstrap.Initialize();
		}
		/// <summary>
		/// Returns the arguments with the executable path as the first element.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object GetCommandLineArgs() {
			return Environment.GetCommandLineArgs();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static object GetExecutingAssembly() {
			return Assembly.GetExecutingAssembly();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static  object GetAssemblyName(object e) {
			return ((Assembly)e).GetName();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static  object GetAssemblyShortName(object e) {
			return ((AssemblyName)e).Name;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static  object ConcatTwoStrings(object e, object m) {
			return (string)e + (string)m;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static  Type GetTypeFromHandle(RuntimeTypeHandle e) {
			return Type.GetTypeFromHandle(e);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static  object OpenManifestResource(object e, object m) {
			return ((Assembly)e).GetManifestResourceStream((string)m);
		}
		/// <summary>
		/// Uses the culture-sensitive string IndexOf: 0 means e starts with m, -1 means m is
		/// absent, and an empty m gives 0.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static  int IndexOfText(object e, object m) {
			return ((string)e).IndexOf((string)m);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static  void RunMainForm(object e) {
			Application.Run((Form)e);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static  void CloseForm(object e) {
			((Form)e).Close();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static  object GetSystemErrorCaption() {
			return AlnoZa.Resources.CommonData.SystemError;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static  object GetExceptionMessage(object e) {
			return ((Exception)e).Message;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static  object ConcatThreeStrings(object e, object m, object o) {
			return (string)e + (string)m + (string)o;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static  void SetFormIcon(object e, object m) {
			((Form)e).Icon = (Icon)m;
		}
		/// <summary>
		/// Lists every process on the local machine.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static  object GetProcesses() {
			return Process.GetProcesses();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static  object GetProcessName(object e) {
			return ((Process)e).ProcessName;
		}
		/// <summary>
		/// Lowercases with the current culture, which makes the name comparison in Run ignore case.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static  object ToLowerText(object e) {
			return ((string)e).ToLower();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static  bool TextEquals(object e, object m) {
			return ((string)e).Equals((string)m);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static  int GetProcessId(object e) {
			return ((Process)e).Id;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static  object GetCurrentProcess() {
			return Process.GetCurrentProcess();
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static  IntPtr GetMainWindowHandle(object e) {
			return ((Process)e).MainWindowHandle;
		}
		/// <summary>
		/// Run calls this with IntPtr.Zero to ask whether a window handle was found.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static  bool AreHandlesDifferent(IntPtr e, IntPtr m) {
			return e != m;
		}
		/// <summary>
		/// Encoding.Default depends on the runtime and the system, so the byte count for the same
		/// text can differ between machines.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static  object GetDefaultEncoding() {
			return Encoding.Default;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static  object GetEncodedBytes(object e, object m) {
			return ((Encoding)e).GetBytes((string)m);
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static  IntPtr ToIntPtr(int e) {
			return (IntPtr)e;
		}
		/// <summary>
		/// In the hand-off path no message loop runs in this process, so this returns and Run then
		/// ends.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]internal static  void ExitApplication() {
			Application.Exit();
		}
	}
}
