// Plays the Delphi client's part: creates KNmMcerd, connects, logs in and uses a provider.
// Run: mono KNmMcerdClient.exe <host> <port> <user> <provider> <record>...
using System;
using System.Runtime.InteropServices;
using KNmMcerdBD;

namespace KNmMcerdClient
{
	class Program
	{
		static int Main(string[] args)
		{
			KNmMcerd kn = new KNmMcerd();
			try
			{
				// args[0] is the server host and args[1] its port.
				kn.Set_Appserver(args[0], args[1]);
				object datos;
				string error;
				// Logs in as args[2]; 0 means success, and any other result comes with a message
				// in error.
				int resp = kn.ProgramLogin(new object[] { args[2] }, out datos, out error);
				Console.WriteLine("ProgramLogin: " + resp + " " + error);
				if (resp == 0)
				{
					int errores;
					int recs;
					object owner = null;
					object pars = DBNull.Value;
					// Each argument from args[4] on is sent as one update to provider args[3].
					for (int i = 4; i < args.Length; i++)
					{
						kn.AS_ApplyUpdates(args[3], args[i], 0, out errores, ref owner);
					}
					// A count of -1 asks for every record of the provider.
					object registros = kn.AS_GetRecords(args[3], -1, out recs, 0, "", ref pars, ref owner);
					Console.WriteLine("AS_GetRecords (" + recs + "):\n" + registros);
					Console.WriteLine("AS_GetProviderNames: " + kn.AS_GetProviderNames());
					Console.WriteLine("BuscarFechaServidor: " + kn.BuscarFechaServidor());
				}
			}
			catch (COMException ex)
			{
				Console.WriteLine("COMException: " + ex.Message);
				return 1;
			}
			finally
			{
				// Runs on success and on failure, so the session is closed either way.
				kn.Dispose();
			}
			return 0;
		}
	}
}
