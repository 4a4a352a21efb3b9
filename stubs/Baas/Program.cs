// Stand-in for the game's BaaS server (Kinvey-style): in-memory, loopback HTTP only.
// `dotnet run --project stubs/Baas -- 8470` serves on http://127.0.0.1:8470 until Ctrl-C,
// SIGTERM or the end of stdin.
using System;
using System.Threading;

namespace Baas
{
	internal static class Program
	{
		static int Main (string[] args)
		{
			int port = 8470;
			if (args.Length > 0 && !int.TryParse (args [0], out port)) {
				Console.Error.WriteLine ("usage: Baas [port]");
				return 2;
			}

			ManualResetEvent stop = new ManualResetEvent (false);
			using (BaasServer server = BaasServer.Start (port)) {
				Console.WriteLine ("Baas stand-in listening on " + server.Url);

				Console.CancelKeyPress += (sender, e) => {
					e.Cancel = true;
					stop.Set ();
				};
				AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set ();

				// Stops when stdin is a pipe and that pipe closes. A terminal or /dev/null (as for a
				// background job) leaves it running until Ctrl-C or a kill.
				if (StdinIsPipe ()) {
					Thread reader = new Thread (() => {
						try {
							while (Console.In.ReadLine () != null) {
							}
						} catch (Exception) {
						}
						stop.Set ();
					});
					reader.IsBackground = true;
					reader.Start ();
				}

				stop.WaitOne ();
			}
			return 0;
		}

		static bool StdinIsPipe ()
		{
			try {
				string target = new System.IO.FileInfo ("/proc/self/fd/0").LinkTarget;
				return target != null && target.StartsWith ("pipe:", StringComparison.Ordinal);
			} catch (Exception) {
				return false;
			}
		}
	}
}
