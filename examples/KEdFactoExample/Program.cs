// Does the Delphi host's part: takes KEdFacto as COM hands it over (its IKEdFacto and Midas.IAppServer
// interfaces), connects to the app server, logs in, makes one call of each job and disposes it.
// KEdFactoExample host port user
using System;
using System.Text;
using KEdFactoBD;
namespace KEdFactoExample
{
	public static class Program
	{
		/// <summary>
		/// Writes an object[] as its elements joined by commas inside braces, so {"a",1} prints as
		/// "{a,1}"; any other value goes through Convert.ToString, so a nested array prints as its
		/// type name.
		/// </summary>
		private static string Texto(object pValor)
		{
			return pValor is object[] ? "{" + string.Join(",", (object[])pValor) + "}" : Convert.ToString(pValor);
		}

		public static int Main(string[] args)
		{
			// kactus and appServer are two interface views of this one object, as a COM host would
			// obtain them.
			KEdFacto kedfacto = new KEdFacto();
			IKEdFacto kactus = kedfacto;
			Midas.IAppServer appServer = kedfacto;
			// owner starts null and is passed by ref to each AS_ call, so whatever a call leaves
			// in it reaches the next call and is printed after AS_Execute.
			object datos, owner = null, parametros = DBNull.Value;
			string error;
			int recs, errores;

			// Expects host, port and user as arguments; with fewer than three, indexing args
			// throws IndexOutOfRangeException. The app server is set before logging in.
			kactus.Set_Appserver(args[0], args[1]);
			// Any nonzero result means the login was rejected; the reason comes back in error and
			// the program exits with code 1.
			if (kactus.ProgramLogin(new object[] { args[2] }, out datos, out error) != 0)
			{
				Console.WriteLine("ProgramLogin rechazado: " + error);
				return 1;
			}
			Console.WriteLine("ProgramLogin: " + Texto(datos));

			// The records packet is cast to byte[] and read as UTF-8 text; a result of any other
			// type makes the cast throw InvalidCastException.
			byte[] paquete = (byte[])appServer.AS_GetRecords("dspClientes", 10, out recs, 0, "select * from clientes", ref parametros, ref owner);
			Console.WriteLine("AS_GetRecords: " + Encoding.UTF8.GetString(paquete) + " (" + recs + " registros)");
			Console.WriteLine("AS_GetParams: " + appServer.AS_GetParams("dspEmpleados", ref owner));
			Console.WriteLine("AS_RowRequest: " + appServer.AS_RowRequest("dspClientes", "fila 7", 1, ref owner));
			Console.WriteLine("AS_DataRequest: " + appServer.AS_DataRequest("dspClientes", new object[] { "dato 3" }));
			object delta = appServer.AS_ApplyUpdates("dspClientes", "delta", -1, out errores, ref owner);
			// The result is tested for DBNull first, so it prints as "DBNull" rather than as an
			// empty string.
			Console.WriteLine("AS_ApplyUpdates: " + (delta is DBNull ? "DBNull" : Texto(delta)) + " (" + errores + " errores)");
			appServer.AS_Execute("dspNomina", "update nomina set valor = 1", ref parametros, ref owner);
			Console.WriteLine("AS_Execute: " + owner);
			Console.WriteLine("AS_GetProviderNames: " + appServer.AS_GetProviderNames());

			Console.WriteLine("Generic: " + kactus.Generic(new object[] { "consulta", 42 }, out datos) + " " + Texto(datos));
			Console.WriteLine("BuscarFechaServidor: " + kactus.BuscarFechaServidor());
			kactus.BuscarPathProgramaArreglo(new object[] { "KNmNomina", "KGeEmpleado" }, "", "A", args[2], out datos);
			Console.WriteLine("BuscarPathProgramaArreglo: " + Texto(datos));
			kactus.ActualizarSalidas("KNmNomina");
			Console.WriteLine("ActualizarSalidas: KNmNomina");
			Console.WriteLine("GenerarRMT: " + kactus.GenerarRMT(new object[] { "rmt", 2024, 12 }));
			kactus.AsignaEmpresa(new object[] { "420" });
			Console.WriteLine("AsignaEmpresa: 420");
			Console.WriteLine("EjecutarSQL: " + kactus.EjecutarSQL(new object[] { "delete from tmp" }, out datos, out error) + " " + Texto(datos) + " '" + error + "'");

			// Disposed at the end, after the last call through either interface view.
			kedfacto.Dispose();
			return 0;
		}
	}
}
