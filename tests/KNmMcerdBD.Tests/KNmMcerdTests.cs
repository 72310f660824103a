using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KNmMcerdBD;
using Xunit;

namespace KNmMcerdBD.Tests
{
	// Un solo servidor sustituto en proceso para todas las pruebas, en 127.0.0.1 y un puerto libre.
	public class Servidor : IDisposable
	{
		public readonly string Puerto;
		private ServiceHost host;

		public Servidor()
		{
			// Binding port 0 lets the system pick a free port; the listener is stopped right away
			// so the host can take that port.
			TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
			libre.Start();
			Puerto = ((IPEndPoint)libre.LocalEndpoint).Port.ToString();
			libre.Stop();
			host = KNmMcerdServer.KNmMcerdServer.Iniciar("127.0.0.1", Puerto);
		}

		/// <summary>
		/// Closing the host drops every open session, so the client's next call lands in a new
		/// session with no login, while static server data stay.
		/// </summary>
		public void Reiniciar()
		{
			host.Close();
			host = KNmMcerdServer.KNmMcerdServer.Iniciar("127.0.0.1", Puerto);
		}

		public void Dispose()
		{
			host.Close();
		}
	}

	public class KNmMcerdTests : IClassFixture<Servidor>
	{
		private readonly Servidor servidor;
		private object datos;
		private string error;
		private object owner;
		private int cuenta;

		public KNmMcerdTests(Servidor servidor)
		{
			this.servidor = servidor;
		}

		private KNmMcerd Conectar(string usuario)
		{
			KNmMcerd kn = new KNmMcerd();
			kn.Set_Appserver("127.0.0.1", servidor.Puerto);
			kn.ProgramLogin(new object[] { usuario }, out datos, out error);
			return kn;
		}

		private object Registros(KNmMcerd kn, string proveedor)
		{
			object pars = DBNull.Value;
			return kn.AS_GetRecords(proveedor, -1, out cuenta, 0, null, ref pars, ref owner);
		}

		[Fact]
		public void ProgramLogin_DevuelveDatosOElError()
		{
			using (KNmMcerd kn = Conectar("juan"))
			{
				Assert.Equal(new object[] { "juan" }, datos);
				Assert.Equal(1, kn.ProgramLogin(new object[] { "" }, out datos, out error));
				Assert.Equal("Usuario requerido", error);
				servidor.Reiniciar();
				Assert.Equal(1, kn.ProgramLogin(new object[] { "juan" }, out datos, out error));
			}
		}

		[Fact]
		public void IAppServer_ActuaSobreElProveedor()
		{
			using (KNmMcerd kn = Conectar("juan"))
			{
				Assert.Same(DBNull.Value, kn.AS_ApplyUpdates("Cargos", "uno", 0, out cuenta, ref owner));
				kn.AS_ApplyUpdates("Cargos", "dos", 0, out cuenta, ref owner);
				object pars = new object[] { "p" };
				// Records come back joined by newlines in the order they were added, and pars is
				// expected back as an empty string.
				Assert.Equal("uno\ndos", kn.AS_GetRecords("Cargos", -1, out cuenta, 0, null, ref pars, ref owner));
				Assert.Equal(2, cuenta);
				Assert.Equal("", pars);
				Assert.Contains("Cargos", (string)kn.AS_GetProviderNames());
				// Row 1 is a zero-based index, so it picks the second record.
				Assert.Equal("dos", kn.AS_RowRequest("Cargos", 1, 0, ref owner));
				Assert.Equal("", kn.AS_DataRequest("Cargos", DBNull.Value));
				Assert.Equal("a,b", kn.AS_DataRequest("Cargos", new object[] { "a", "b" }));
				kn.AS_Execute("Cargos", "tres", ref pars, ref owner);
				// AS_Execute stores its CommandText as one more record, so the count is uno, dos,
				// tres: 3.
				Assert.Equal(3, kn.AS_GetParams("Cargos", ref owner));
				Assert.Equal("uno\ndos\ntres", Registros(kn, "Cargos"));
			}
		}

		[Fact]
		public void LlamadasKactus_LleganAlServidor()
		{
			using (KNmMcerd kn = Conectar("juan"))
			{
				Assert.Equal(1, kn.Generic(DBNull.Value, out datos));
				Assert.Equal(new object[] { "" }, datos);
				kn.AsignaEmpresa(new object[] { "EMP1" });
				Assert.Equal(0, kn.EjecutarSQL(new object[] { "select 1" }, out datos, out error));
				// The reply carries this session's user and the company set just before, so both
				// calls must share one server session.
				Assert.Equal(new object[] { "select 1", "juan", "EMP1" }, datos);
				Assert.Equal(1, kn.EjecutarSQL(new object[] { "" }, out datos, out error));
				Assert.Equal("Sentencia vacia", error);
				Assert.InRange(kn.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
				kn.ActualizarSalidas("NM001");
				Assert.Contains("NM001", KNmMcerdServer.KNmMcerdServer.Salidas);
				kn.BuscarPathProgramaArreglo(new object[] { "a", "b" }, "-p", "U", "juan", out datos);
				Assert.Equal(new object[] { "a -p", "b -p" }, datos);
				Assert.Equal(2, kn.GenerarRMT(new object[] { "x", "y" }));
			}
		}

		[Fact]
		public void FallosDelServidor_SonCOMException()
		{
			using (KNmMcerd kn = Conectar("juan"))
			{
				Assert.Equal("Proveedor desconocido: NoExiste", Assert.Throws<COMException>(() => Registros(kn, "NoExiste")).Message);
			}
			// An empty user leaves the session without a login, so any later call faults.
			using (KNmMcerd kn = Conectar(""))
			{
				Assert.Equal("Sesion no iniciada", Assert.Throws<COMException>(() => kn.BuscarFechaServidor()).Message);
			}
		}

		[Fact]
		public void ConexionPerdida_ReconectaYRepiteElLogin()
		{
			using (KNmMcerd kn = Conectar("ana"))
			{
				kn.AS_ApplyUpdates("Turnos", "t1", 0, out cuenta, ref owner);
				servidor.Reiniciar();
				// The new session has no login, so this read only succeeds if the client
				// reconnected and logged in again; t1 survives because provider records are
				// static.
				Assert.Equal("t1", Registros(kn, "Turnos"));
				// Mono entrega el reinicio como TimeoutException: se reconecta, pero no se reenvia lo que el servidor pudo ya aplicar.
				servidor.Reiniciar();
				Assert.Throws<COMException>(() => kn.AS_ApplyUpdates("Turnos", "t2", 0, out cuenta, ref owner));
				servidor.Reiniciar();
				Assert.Throws<COMException>(() => kn.EjecutarSQL(new object[] { "select 2" }, out datos, out error));
				Assert.Equal(0, kn.EjecutarSQL(new object[] { "select 2" }, out datos, out error));
				// The repeated login used the first user, ana.
				Assert.Equal("ana", ((object[])datos)[1]);
			}
			using (KNmMcerd kn = Conectar(""))
			{
				servidor.Reiniciar();
				// The client's repeated login with an empty user fails, and that login error is
				// what the read throws.
				Assert.Equal("Usuario requerido", Assert.Throws<COMException>(() => Registros(kn, "Turnos")).Message);
			}
		}

		[Fact]
		public void Dispose_CierraLaSesion()
		{
			KNmMcerd kn = Conectar("juan");
			kn.Dispose();
			Assert.Throws<COMException>(() => kn.BuscarFechaServidor());
		}
	}
}
