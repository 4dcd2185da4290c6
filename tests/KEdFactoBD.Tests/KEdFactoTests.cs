using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Text;
using KEdFactoBD;
using Xunit;
namespace KEdFactoBD.Tests
{
	// Cada prueba abre el servidor stand-in en un puerto libre y usa KEdFacto como lo usa el programa Delphi.
	public class KEdFactoTests : IDisposable
	{
		private int g_puerto;
		private ServiceHost g_host;
		/// <summary>
		/// The tests call it directly and also through g_appServer, which refers to this same
		/// object.
		/// </summary>
		private KEdFacto g_kedfacto = new KEdFacto();
		private Midas.IAppServer g_appServer;
		private object g_owner;

		public KEdFactoTests()
		{
			TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
			libre.Start();
			g_puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
			libre.Stop();
			g_host = KEdFactoServer.Program.Abrir(g_puerto);
			g_kedfacto.Set_Appserver("localhost", g_puerto.ToString());
			g_appServer = g_kedfacto;
		}

		public void Dispose()
		{
			g_host.Abort();
		}

		private int Login(string pStUsuario, out object pDataOUT, out string pStError)
		{
			return g_kedfacto.ProgramLogin(new object[] { pStUsuario }, out pDataOUT, out pStError);
		}

		private void Login(string pStUsuario)
		{
			object datos;
			string error;
			Login(pStUsuario, out datos, out error);
		}

		private void ReiniciaServidor()
		{
			g_host.Abort();
			g_host = KEdFactoServer.Program.Abrir(g_puerto);
		}

		private string GetRecords(object pParams)
		{
			int recs;
			return Encoding.UTF8.GetString((byte[])g_appServer.AS_GetRecords("dspClientes", 10, out recs, 0, "select", ref pParams, ref g_owner));
		}

		[Fact]
		public void ProgramLogin_AceptaUsuarioYRechazaVacio()
		{
			object datos;
			string error;
			Assert.Equal(0, Login("ana", out datos, out error));
			Assert.Equal(new object[] { "ana" }, (object[])datos);
			Assert.Equal(1, Login("", out datos, out error));
			Assert.Equal("Falta el usuario", error);
		}

		[Fact]
		public void MidasLecturas()
		{
			Login("ana");
			int recs;
			object parametros = DBNull.Value;
			byte[] paquete = (byte[])g_appServer.AS_GetRecords("dspClientes", 7, out recs, 0, "select", ref parametros, ref g_owner);
			Assert.Equal("ana|dspClientes|select|", Encoding.UTF8.GetString(paquete));
			Assert.Equal(7, recs);
			Assert.Equal("", parametros);
			Assert.Equal("ana|dspClientes|select|p1|5", GetRecords(new object[] { "p1", 5 }));
			Assert.Equal("dspParams", g_appServer.AS_GetParams("dspParams", ref g_owner));
			Assert.Equal("fila 3", g_appServer.AS_RowRequest("dspFilas", "fila 3", 1, ref g_owner));
			Assert.Equal("", g_appServer.AS_DataRequest("dspDatos", DBNull.Value));
			// Providers are listed in order of first use, and dspClientes appears only once even
			// though GetRecords ran twice.
			Assert.Equal("dspClientes,dspParams,dspFilas,dspDatos", g_appServer.AS_GetProviderNames());
		}

		[Fact]
		public void MidasEscrituras()
		{
			Login("ana");
			int errores;
			object parametros = "";
			Assert.Equal(DBNull.Value, g_appServer.AS_ApplyUpdates("dspClientes", "delta", -1, out errores, ref g_owner));
			Assert.Equal(0, errores);
			g_appServer.AS_Execute("dspNomina", "update nomina", ref parametros, ref g_owner);
			Assert.Equal("update nomina", g_owner);
		}

		[Fact]
		public void Generic_ConArregloYConDBNull()
		{
			Login("ana");
			object datos;
			Assert.Equal(2, g_kedfacto.Generic(new object[] { "a", 1 }, out datos));
			Assert.Equal(new object[] { "a", 1 }, (object[])datos);
			Assert.Equal(1, g_kedfacto.Generic(DBNull.Value, out datos));
			Assert.Equal(new object[] { "" }, (object[])datos);
		}

		[Fact]
		public void BuscarFechaServidor_EsElRelojDelServidor()
		{
			Login("ana");
			// The host runs in this process, so its DateTime.Now reads the same clock; a minute
			// either way leaves room for the call.
			Assert.InRange(g_kedfacto.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
		}

		[Fact]
		public void Programas_PathSalidasEmpresaYRMT()
		{
			Login("ana");
			object datos;
			g_kedfacto.BuscarPathProgramaArreglo(new object[] { "KNmNomina" }, "", "A", "ana", out datos);
			Assert.Equal(new object[] { "KNmNomina.exe" }, (object[])datos);
			TextWriter consola = Console.Out;
			StringWriter salida = new StringWriter();
			Console.SetOut(salida);
			try
			{
				g_kedfacto.ActualizarSalidas("KNmNomina");
				g_kedfacto.AsignaEmpresa(new object[] { "420" });
			}
			finally
			{
				Console.SetOut(consola);
			}
			Assert.Contains("ActualizarSalidas KNmNomina", salida.ToString());
			Assert.Contains("Empresa de ana: 420", salida.ToString());
			Assert.Equal(3, g_kedfacto.GenerarRMT(new object[] { "rmt", 2024, 12 }));
		}

		[Fact]
		public void EjecutarSQL_DevuelveResultadoYDatos()
		{
			Login("ana");
			object datos;
			string error;
			Assert.Equal(0, g_kedfacto.EjecutarSQL(new object[] { "delete from tmp" }, out datos, out error));
			Assert.Equal(new object[] { "delete from tmp" }, (object[])datos);
			Assert.Equal("", error);
		}

		[Fact]
		public void Reconexion_VuelveAIngresarElMismoUsuario()
		{
			Login("ana");
			ReiniciaServidor();
			// The new session starts with no user, so this passes only if KEdFacto logs in again,
			// and the packet shows ana as that user.
			Assert.Equal("ana|dspClientes|select|", GetRecords(DBNull.Value));
			ReiniciaServidor();
			object datos;
			string error;
			Assert.Equal(0, g_kedfacto.EjecutarSQL(new object[] { "select 1" }, out datos, out error));
		}

		[Fact]
		public void Reconexion_ConLoginRechazadoDevuelveElError()
		{
			Login("");
			ReiniciaServidor();
			Assert.Equal("Falta el usuario", Assert.Throws<COMException>(() => GetRecords(DBNull.Value)).Message);
		}

		[Fact]
		public void Errores_SonCOMException()
		{
			object datos;
			Assert.Equal("No hay un usuario conectado", Assert.Throws<COMException>(() => g_kedfacto.Generic(DBNull.Value, out datos)).Message);
			Login("ana");
			ReiniciaServidor();
			Assert.EndsWith("El tiempo de inactividad ha sido superado, por favor ingrese nuevamente",
				Assert.Throws<COMException>(() => g_kedfacto.Generic(DBNull.Value, out datos)).Message);
		}

		[Fact]
		public void Dispose_CierraElCanal()
		{
			Login("ana");
			g_kedfacto.Dispose();
			// After Dispose, any call made through the Midas view is expected to fail with a
			// COMException.
			Assert.Throws<COMException>(() => g_appServer.AS_GetProviderNames());
		}
	}
}
