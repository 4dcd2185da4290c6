// Stand-in for Kactus' KEdFactoWCF application server, which can't be had here: it serves the contract
// ServiceReference.IKEdFactoWCF over net.tcp, one instance per session, and answers each call from its input
// and the session's state (user, company, providers used). It writes one line for each call it gets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading;
using KEdFactoBD.ServiceReference;
namespace KEdFactoServer
{
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
	public class KEdFactoWCF : IKEdFactoWCF
	{
		private string g_usuario;
		private object g_empresa;
		private List<string> g_proveedores = new List<string>();

		#region Sesion
		private void Registra(string pStLlamada, params object[] pValores)
		{
			Console.WriteLine(pStLlamada + " " + string.Join(" ", pValores.Select(Texto)));
			if (g_usuario == null)
				throw new FaultException("No hay un usuario conectado");
		}

		private void UsaProveedor(string ProviderName)
		{
			if (!g_proveedores.Contains(ProviderName))
				g_proveedores.Add(ProviderName);
		}

		private static string Texto(object pValor)
		{
			return pValor is object[] ? "{" + string.Join(",", ((object[])pValor).Select(Texto)) + "}" : Convert.ToString(pValor);
		}
		#endregion

		#region Midas
		public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
		{
			Registra("AS_ApplyUpdates", ProviderName, Delta, MaxErrors);
			UsaProveedor(ProviderName);
			ErrorCount = 0;
			return null;
		}

		public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
		{
			Registra("AS_GetRecords", ProviderName, Count, CommandText, Params);
			UsaProveedor(ProviderName);
			RecsOut = Count;
			return Encoding.UTF8.GetBytes(string.Join("|", new object[] { g_usuario, ProviderName, CommandText }.Concat(Params).Select(Texto)));
		}

		public object AS_DataRequest(string ProviderName, object[] Data)
		{
			Registra("AS_DataRequest", ProviderName, Data);
			UsaProveedor(ProviderName);
			return Data[0];
		}

		public object AS_GetProviderNames()
		{
			Registra("AS_GetProviderNames");
			return string.Join(",", g_proveedores);
		}

		public object AS_GetParams(string ProviderName, ref object OwnerData)
		{
			Registra("AS_GetParams", ProviderName);
			UsaProveedor(ProviderName);
			return ProviderName;
		}

		public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
		{
			Registra("AS_RowRequest", ProviderName, Row, RequestType);
			UsaProveedor(ProviderName);
			return Row;
		}

		public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
		{
			Registra("AS_Execute", ProviderName, CommandText, Params);
			UsaProveedor(ProviderName);
			OwnerData = CommandText;
		}
		#endregion

		#region Kactus
		public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
		{
			string usuario = Convert.ToString(pDataIN[0]);
			Console.WriteLine("ProgramLogin " + usuario);
			if (usuario == "")
			{
				pDataOUT = new object[0];
				pStError = "Falta el usuario";
				return 1;
			}
			g_usuario = usuario;
			pDataOUT = new object[] { usuario };
			pStError = "";
			return 0;
		}

		public int Generic(object[] pDataIN, out object[] pDataOUT)
		{
			Registra("Generic", (object)pDataIN);
			pDataOUT = pDataIN;
			return pDataIN.Length;
		}

		public DateTime BuscarFechaServidor()
		{
			Registra("BuscarFechaServidor");
			return DateTime.Now;
		}

		public void ActualizarSalidas(string pStCodProg)
		{
			Registra("ActualizarSalidas", pStCodProg);
		}

		public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
		{
			Registra("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
			pDataOUT = pArrPrograma.Select(p => (object)(p + ".exe")).ToArray();
		}

		public int GenerarRMT(object[] pDataIN)
		{
			Registra("GenerarRMT", (object)pDataIN);
			return pDataIN.Length;
		}

		public void AsignaEmpresa(object[] pDataIN)
		{
			Registra("AsignaEmpresa", (object)pDataIN);
			g_empresa = pDataIN[0];
			Console.WriteLine("Empresa de " + g_usuario + ": " + g_empresa);
		}

		public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
		{
			Registra("EjecutarSQL", (object)pDataIN);
			pDataOUT = pDataIN;
			pStError = "";
			return 0;
		}
		#endregion
	}

	public static class Program
	{
		public static ServiceHost Abrir(int pPuerto)
		{
			ServiceHost host = new ServiceHost(typeof(KEdFactoWCF));
			host.AddServiceEndpoint(typeof(IKEdFactoWCF), new NetTcpBinding(SecurityMode.Transport), "net.tcp://localhost:" + pPuerto + "/IKEdFactoWCF");
			host.Open();
			return host;
		}

		public static void Main(string[] args)
		{
			Abrir(int.Parse(args[0]));
			Console.WriteLine("KEdFactoServer (stand-in) en el puerto " + args[0]);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
