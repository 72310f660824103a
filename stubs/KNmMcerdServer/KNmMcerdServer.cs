// Stand-in for the Kactus application server (not rebuilt: no database, no business rules).
// It hosts the library's own contract IKNmMcerdWCF at net.tcp://host:port/KNmMcerdWCF and answers
// each call from what the caller sent. Run: mono KNmMcerdServer.exe <host> <port>
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using KNmMcerdBD.ServiceReference;

namespace KNmMcerdServer
{
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
	public class KNmMcerdServer : IKNmMcerdWCF
	{
		// Compartidos por todas las sesiones, para que sobrevivan a una reconexion.
		public static readonly Dictionary<string, List<object>> Proveedores = new Dictionary<string, List<object>>();
		public static readonly List<string> Salidas = new List<string>();
		private string usuario;
		private string empresa;

		public static ServiceHost Iniciar(string host, string port)
		{
			ServiceHost sh = new ServiceHost(typeof(KNmMcerdServer));
			sh.AddServiceEndpoint(typeof(IKNmMcerdWCF), new NetTcpBinding(SecurityMode.Transport), "net.tcp://" + host + ":" + port + "/KNmMcerdWCF");
			sh.Open();
			return sh;
		}

		static void Main(string[] args)
		{
			Iniciar(args[0], args[1]);
			Console.WriteLine("KNmMcerdServer escuchando en net.tcp://" + args[0] + ":" + args[1] + "/KNmMcerdWCF");
			Thread.Sleep(Timeout.Infinite);
		}

		private void Llamada(string operacion, object primero)
		{
			object[] items = primero as object[];
			Console.WriteLine(operacion + " " + (items == null ? primero : string.Join(",", items)));
			if (usuario == null && operacion != "ProgramLogin")
			{
				throw new FaultException("Sesion no iniciada");
			}
		}

		private static List<object> Proveedor(string ProviderName)
		{
			lock (Proveedores)
			{
				if (!Proveedores.ContainsKey(ProviderName))
				{
					throw new FaultException("Proveedor desconocido: " + ProviderName);
				}
				return Proveedores[ProviderName].ToList();
			}
		}

		private static void Agregar(string ProviderName, object registro)
		{
			lock (Proveedores)
			{
				if (!Proveedores.ContainsKey(ProviderName))
				{
					Proveedores[ProviderName] = new List<object>();
				}
				Proveedores[ProviderName].Add(registro);
			}
		}

		public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
		{
			Llamada("ProgramLogin", pDataIN);
			string user = pDataIN == null || pDataIN.Length == 0 ? null : Convert.ToString(pDataIN[0]);
			if (string.IsNullOrEmpty(user))
			{
				pDataOUT = new object[0];
				pStError = "Usuario requerido";
				return 1;
			}
			usuario = user;
			pDataOUT = pDataIN;
			pStError = "";
			return 0;
		}

		public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
		{
			Llamada("AS_ApplyUpdates", ProviderName);
			Agregar(ProviderName, Delta);
			ErrorCount = 0;
			return null;
		}

		public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
		{
			Llamada("AS_Execute", ProviderName);
			Agregar(ProviderName, CommandText);
		}

		public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
		{
			Llamada("AS_GetRecords", ProviderName);
			List<object> registros = Proveedor(ProviderName);
			if (Count != -1)
			{
				registros = registros.Take(Count).ToList();
			}
			RecsOut = registros.Count;
			return string.Join("\n", registros);
		}

		public object AS_GetParams(string ProviderName, ref object OwnerData)
		{
			Llamada("AS_GetParams", ProviderName);
			return Proveedor(ProviderName).Count;
		}

		public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
		{
			Llamada("AS_RowRequest", ProviderName);
			return Proveedor(ProviderName)[Convert.ToInt32(Row)];
		}

		public object AS_GetProviderNames()
		{
			Llamada("AS_GetProviderNames", "");
			lock (Proveedores)
			{
				return string.Join(",", Proveedores.Keys);
			}
		}

		public object AS_DataRequest(string ProviderName, object[] Data)
		{
			Llamada("AS_DataRequest", ProviderName);
			return string.Join(",", Data);
		}

		public int Generic(object[] pDataIN, out object[] pDataOUT)
		{
			Llamada("Generic", pDataIN);
			pDataOUT = pDataIN;
			return pDataIN.Length;
		}

		public int GenerarRMT(object[] pDataIN)
		{
			Llamada("GenerarRMT", pDataIN);
			return pDataIN.Length;
		}

		public void AsignaEmpresa(object[] pDataIN)
		{
			Llamada("AsignaEmpresa", pDataIN);
			empresa = Convert.ToString(pDataIN[0]);
		}

		public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
		{
			Llamada("EjecutarSQL", pDataIN);
			string sql = Convert.ToString(pDataIN[0]);
			if (sql == "")
			{
				pDataOUT = new object[0];
				pStError = "Sentencia vacia";
				return 1;
			}
			pDataOUT = new object[] { sql, usuario, empresa };
			pStError = "";
			return 0;
		}

		public DateTime BuscarFechaServidor()
		{
			Llamada("BuscarFechaServidor", "");
			return DateTime.Now;
		}

		public void ActualizarSalidas(string pStCodProg)
		{
			Llamada("ActualizarSalidas", pStCodProg);
			lock (Salidas)
			{
				Salidas.Add(pStCodProg);
			}
		}

		public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
		{
			Llamada("BuscarPathProgramaArreglo", pArrPrograma);
			pDataOUT = pArrPrograma.Select(p => (object)(p + " " + pStParams)).ToArray();
		}
	}
}
