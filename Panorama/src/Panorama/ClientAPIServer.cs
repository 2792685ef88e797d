/*
 * Passes URLs between processes over a named pipe. Other processes call Send. The serving instance
 * runs a background thread that takes one client at a time, reads one line, normalizes it to an
 * absolute URI and passes it to the handler given to Start. The handler and failure callback are
 * static, so each Start replaces them for every instance. Stop clears the loop flag, interrupts
 * the thread and waits up to two seconds for it.
 */
namespace Panorama
{
	using System;
	using System.IO;
	using System.IO.Pipes;
	using System.Threading;

	internal class ClientAPIServer
	{
		private static string _pipeName = "GlanceClientApi_6";

		private static Action<string> _handler;
		private static Action<Exception> _serviceFailure;

		private static Thread _serverThread;

		private static bool _run;

		private const uint ERROR_PIPE_BUSY = 0x800700E7;

		public void Start(Action<string> handler, Action<Exception> fail)
		{
			_handler = handler;
			_serviceFailure = fail;
			_serverThread = new Thread(ServerThread);
			_serverThread.Name = _pipeName;
			_serverThread.IsBackground = true;
			_serverThread.Start();
		}

		public void Stop()
		{
			_run = false;
			_serverThread.Interrupt();
			_serverThread.Join(2000);
		}

		/// <summary>
		/// Hands a URL to the instance that serves the pipe.
		/// </summary>
		public static void Send(string url)
		{
			using var pipeStream = new NamedPipeClientStream(".", _pipeName, PipeDirection.Out);
			// Throws TimeoutException if no server accepts within 5000 ms.
			pipeStream.Connect(5000);
			using var sw = new StreamWriter(pipeStream);
			sw.WriteLine(url);
		}

		private static void ServerThread(object data)
		{

			try
			{
				// An asynchronous pipe waits for a connection in managed code, which Stop's Interrupt breaks.
				using (var pipeStream = new NamedPipeServerStream(_pipeName, PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous))
				{
					_run = true;
					StreamReader sr = new(pipeStream);

					do
					{
						Console.WriteLine("GlanceClientAPI: waiting for connection");

						pipeStream.WaitForConnection();

						Console.WriteLine("GlanceClientAPI: client connected");

						try
						{
							// A client that closes without writing, or a relative or malformed
							// URL, throws and is logged. The loop then waits for the next client.
							var s = new Uri(sr.ReadLine() ?? throw new InvalidOperationException()).AbsoluteUri;


							Console.WriteLine("GlanceClientAPI: Uri: {0}", s);

							_handler(s);
						}
						catch (ThreadInterruptedException)
						{
							// We're being told to exit
							Console.WriteLine("GlanceClientAPI: thread interrupted");
							break;
						}
						catch (Exception ex)
						{
							Console.WriteLine("GlanceClientAPI: Error: {0}", ex.Message);
						}
						finally
						{
							// The single-instance pipe must disconnect before WaitForConnection
							// can accept another client.
							pipeStream.Disconnect();
						}
					} while (_run);
				}
			}
			catch (IOException ex)
			{
				// Only a busy pipe, which means another server already holds the name, is
				// reported. Other IO errors end the thread silently.
				if (ex.HResult == unchecked((int) ERROR_PIPE_BUSY))
				{
					_serviceFailure(ex);
				}
			}
			catch (ThreadInterruptedException)
			{
				// Stop interrupted the wait for a connection
				Console.WriteLine("GlanceClientAPI: thread interrupted");
			}
		}
	}
}
