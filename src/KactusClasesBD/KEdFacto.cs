/*
 * Exposes a COM-visible object that forwards each call to a WCF service proxy. It converts
 * COM-style arguments (plain object, DBNull) into the object[] shapes the contract expects, and
 * turns failures into COMException. Set_Appserver must run first: it stores the two endpoint
 * values and creates the proxy in com, and ProgramLogin stores its input in g_data_in.
 * InicializaServer replays both to rebuild the channel and log in again. AS_ApplyUpdates,
 * AS_GetRecords and EjecutarSQL do this after a communication failure or timeout and retry once,
 * some others only after a communication failure, and the rest report the fixed inactivity message
 * instead.
 */
using System;
using System.ServiceModel;
using System.Runtime.InteropServices;
using KactusDiscovery;
namespace KEdFactoBD
{
	/// <summary>
	/// COM-facing contract for the operations outside the AppServer set; its parameters are plain
	/// object so COM callers can pass variant arrays, which the class casts to object[] before
	/// calling the service.
	/// </summary>
	[ComVisible(true), Guid("022FC764-8660-485D-8FD9-F2B209A447DC")]
	public interface IKEdFacto
	{
        void Set_Appserver(string valueA, string valueB);
		int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
		void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
		int GenerarRMT(object pDataIN);
		void AsignaEmpresa(object pDataIN);
		int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
	}

	/// <summary>
	/// AutoDual with a fixed Guid and ProgId lets COM clients create the object by name and bind to
	/// its members.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true),
	Guid("3E0EF9E4-D1E5-490B-996A-8FDB68B0A68D"), ProgId("KEdFactoBD.KEdFacto")]
	public class KEdFacto : Midas.IAppServer, IKEdFacto, IDisposable
	{
        /// <summary>
        /// Proxy channel created by Set_Appserver and replaced by InicializaServer; it stays null
        /// until Set_Appserver runs, so earlier calls end in the catch-all handler as a wrapped
        /// NullReferenceException.
        /// </summary>
        private ServiceReference.IKEdFactoWCF com;  

        /// <summary>
        /// Holds the most recent login input so InicializaServer can repeat the login; g_data_out
        /// and g_Txterror only receive that repeated login's outputs.
        /// </summary>
        private object g_data_in;
        private object g_data_out;
        private string g_Txterror;

        /// <summary>
        /// Appended after the exception type name when a communication failure or timeout is
        /// reported instead of retried.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        /// <summary>
        /// Endpoint values remembered so InicializaServer can build a fresh proxy with the same
        /// settings.
        /// </summary>
        private string g_valueA;
        private string g_valueB;
        

        #region Metodos
        /// <summary>
        /// Rebuilds the proxy and repeats the last login, so the caller's retry runs on a new
        /// channel. Only a login result of 1 throws; a communication failure or timeout inside
        /// ProgramLogin returns 0, so this method returns normally and the retry proceeds.
        /// </summary>
        private void InicializaServer() {
            Set_Appserver(g_valueA, g_valueB);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
                throw new COMException(g_Txterror);            
        }

		/// <summary>
		/// A null service result is returned as DBNull.Value so the COM caller receives a database
		/// null rather than an empty variant.
		/// </summary>
		public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
		{
			object rAux;

			try
			{
                rAux = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
				return (rAux != null) ? rAux : DBNull.Value;
            }
            catch(FaultException Falla)
            {
                throw new COMException(Falla.Message);
            }
            catch(CommunicationException)
            {
                // Single retry after reconnecting; an exception from this second call is not
                // caught by the sibling handlers and leaves the method as thrown.
                InicializaServer();                
                rAux = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return (rAux != null) ? rAux : DBNull.Value;                   
            }
            catch(TimeoutException )
            {
                InicializaServer();
                rAux = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return (rAux != null) ? rAux : DBNull.Value;
            }
			catch(Exception e)
			{
				// Type name and message are joined with no separator, e.g.
				// "System.InvalidCastException" followed directly by the message text.
				throw new COMException(e.GetType().FullName + e.Message);
			}
		}

		/// <summary>
		/// Normalizes COM arguments before the call: a null CommandText becomes "", and a non-array
		/// Params is wrapped in a one-element array, e.g. Params = 5 gives Of = {5} and DBNull
		/// gives {""}.
		/// </summary>
		public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options,
			string CommandText, ref object Params, ref object OwnerData)
		{
			object rAux;
			object[] Of;

			if (CommandText == null)
				CommandText = "";
			if (Params is DBNull)
				Params = "";


			// An array Params is passed through as is; the server may replace Of through ref, but
			// that returned array is not copied back.
			if (Params is object[])
			{
				Of = (object[])Params;
			}
			else
			{
				Of = new object[1];
				Of[0] = Params;
			}


			try
			{
                rAux = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Of, ref OwnerData);
				// Params is reset to "" after every successful call, so the caller never sees
				// parameters returned by the server.
				Params = "";
				return rAux;
            }
            catch(FaultException Falla)
            {
                throw new COMException(Falla.Message);
            }
            catch(CommunicationException)
            {
                InicializaServer();                
                rAux = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Of, ref OwnerData);
				Params = "";
                return rAux;
            }
            catch(TimeoutException)
            {
                InicializaServer();
                rAux = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Of, ref OwnerData);
                Params = "";
                return rAux;
            }
			catch(Exception e)
			{
				throw new COMException(e.GetType().FullName + e.Message);
			}
		}

		/// <summary>
		/// DBNull becomes the single-element array {""}; any other value is cast to object[] before
		/// the try block, so that cast is not wrapped by the handlers below.
		/// </summary>
		public object AS_DataRequest(string ProviderName, object Data)
		{
			object[] OF;

			if (!(Data is DBNull))
				OF = (object[])Data;
			else
			{
				OF = new object[1];
				OF[0] = "";
			}

			try
			{
                return com.AS_DataRequest(ProviderName, OF);
            }
            catch(FaultException Falla)
            {
                throw new COMException(Falla.Message);
            }
            catch(CommunicationException)
            {
                // Only communication failures trigger a reconnect and retry here; timeouts are
                // reported with the inactivity message.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, OF);
            }

            catch(TimeoutException e)
            {
                // Timeout reported as the exception type name followed directly by the inactivity
                // message, with no retry.
                throw new COMException(e.GetType().FullName + Message);
            }
			catch(Exception e)
			{
				throw new COMException(e.GetType().FullName + e.Message);
			}
		}

		public object AS_GetProviderNames()
		{
			try
			{
                return com.AS_GetProviderNames();
            }
            catch(FaultException Falla)
            {
                throw new COMException(Falla.Message);
            }
            catch(CommunicationException)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch(TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
			catch(Exception e)
			{
				throw new COMException(e.GetType().FullName + e.Message);
			}
		}

		public object AS_GetParams(string ProviderName, ref object OwnerData)
		{
			try
			{
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch(FaultException Falla)
            {
                throw new COMException(Falla.Message);
            }
            catch(CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }

            catch(TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
			catch(Exception e)
			{
				throw new COMException(e.GetType().FullName + e.Message);
			}
		}

		public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
		{
			try
			{
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch(FaultException Falla)
            {
                    throw new COMException(Falla.Message);
            }
            catch(CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }

            catch(TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
			catch(Exception e)
			{
				throw new COMException(e.GetType().FullName + e.Message);
			}
		}

		/// <summary>
		/// Neither a communication failure nor a timeout is retried; a communication failure keeps
		/// its own message, a timeout gets the inactivity message.
		/// </summary>
		public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
		{
			try
			{
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);

            }
            catch(FaultException Falla)
            {
                throw new COMException(Falla.Message);
            }
            catch(CommunicationException Falla)
            {
                throw new COMException(Falla.Message);
            }
            catch(TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch(Exception e)
			{
				throw new COMException(e.GetType().FullName + e.Message);
			}
		}

		/// <summary>
		/// Unlike the other methods, communication failures and timeouts do not throw: they return
		/// 0 with p_data_out set to a boxed 0 and the exception text in p_txtError, which is what
		/// lets InicializaServer continue.
		/// </summary>
		public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
		{
            Object[] _Param;
            Object[] _Salida;
            int Result;

            try
            {
                // Stored before the cast and the call, so even input whose login fails becomes
                // what InicializaServer replays later.
                g_data_in = p_data_in;

                _Param = (object[])p_data_in;

                Result = com.ProgramLogin(_Param,out _Salida ,out p_txtError);


                p_data_out = _Salida;
                return Result;
            }
            catch(FaultException Falla)
            {
                    throw new COMException(Falla.Message);
            }
            catch(CommunicationException Falla)
            {
                p_data_out = 0;
                p_txtError = Falla.Message;
                return 0;                
            }
            catch(TimeoutException Falla)
            {
                p_data_out = 0;
                p_txtError = Falla.Message;
                return 0;                
            }
			catch(Exception e)
            {
				// Only the message is kept here; the exception type name is not prefixed as in the
				// other methods.
				throw new COMException(e.Message);
            }
		}

        /// <summary>
        /// DBNull input becomes {""} and other input is cast to object[] outside the try block;
        /// failures are never retried.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] _pDataIN;
            // Checked first because casting DBNull to object[] would throw.
            if (pDataIN is DBNull) {
                _pDataIN = new object[1];
                _pDataIN[0] = "";
            } else
                _pDataIN = (object[])pDataIN;

            try
            {
                object[] _pDataOUT;
                int Result;

                Result = com.Generic(_pDataIN,out _pDataOUT);

                pDataOUT = _pDataOUT;

                return Result;
            }
            catch(FaultException Falla)
            {
                throw new COMException(Falla.Message);
            }
            catch(CommunicationException Falla)
            {
                    throw new COMException(Falla.GetType().FullName + Message);
            }
            catch(TimeoutException Falla)
            {
                    throw new COMException(Falla.GetType().FullName + Message);
            }
            catch(Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException Falla)
            {
                throw new COMException(Falla.Message);
            }
            catch (CommunicationException Falla)
            {
                // From here on, type name and text are separated by two spaces.
                throw new COMException(Falla.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException Falla)
            {
                throw new COMException(Falla.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }

        }
	
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }

            catch(FaultException Falla)
            {
                    throw new COMException(Falla.Message);
            }
            catch(CommunicationException Falla)
            {
                
                    throw new COMException(Falla.GetType().FullName + "  " + Message);
            }
            catch(TimeoutException Falla)
            {
                    throw new COMException(Falla.GetType().FullName + "  " + Message);
            }

            catch(Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

		/// <summary>
		/// The cast sits inside the try block, so a non-array pArrPrograma surfaces as a
		/// COMException naming InvalidCastException.
		/// </summary>
		public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
		{
			try
			{
                object[] _pArrPrograma;

                _pArrPrograma = (object[]) pArrPrograma;

                object[] _pDataOUT;

                com.BuscarPathProgramaArreglo(_pArrPrograma,pStParams,pStTipUsua, pStCodUsua,out _pDataOUT);

                pDataOUT = _pDataOUT;
            }
            catch(FaultException Falla)
            {
                    throw new COMException(Falla.Message);
            }
            catch(CommunicationException Falla)
            {
                throw new COMException(Falla.GetType().FullName + "  " + Message);
            }
            catch(TimeoutException Falla)
            {
                throw new COMException(Falla.GetType().FullName + "  " + Message);
            }
            catch(Exception e)
			{
				throw new COMException(e.GetType().FullName + "  " + e.Message);
			}
		}

		public int GenerarRMT(object pDataIN)
		{
			try
			{
                object[] _pDataIN;

                // Same in-try cast as above; the int result is passed back from the service
                // unchanged.
                _pDataIN = (object[]) pDataIN;

                int Result;

                Result = com.GenerarRMT(_pDataIN);

                return Result;
            }
            catch(FaultException Falla)
            {
                    throw new COMException(Falla.Message);
            }
            catch(CommunicationException Falla)
            {
                throw new COMException(Falla.GetType().FullName + "  " + Message);
            }
            catch(TimeoutException Falla)
            {
                throw new COMException(Falla.GetType().FullName + "  " + Message);
            }
            catch(Exception e)
			{
				throw new COMException(e.GetType().FullName + "  " + e.Message);
			}
		}

		public void AsignaEmpresa(object pDataIN)
		{
			try
			{
                object[] _pDataIN;

                // Sends the array and returns nothing; a communication failure or timeout is
                // reported with the inactivity message.
                _pDataIN = (object[]) pDataIN;

                com.AsignaEmpresa(_pDataIN);
            }
            catch(FaultException Falla)
            {
                    throw new COMException(Falla.Message);
            }
            catch(CommunicationException Falla)
            {
                throw new COMException(Falla.GetType().FullName + "  " + Message);
            }
            catch(TimeoutException Falla)
            {
                throw new COMException(Falla.GetType().FullName + "  " + Message);
            }
            catch(Exception e)
			{
				throw new COMException(e.GetType().FullName + "  " + e.Message);
			}
		}


		/// <summary>
		/// Like AS_ApplyUpdates, reconnects and retries once on both communication failures and
		/// timeouts, and passes the server's error text through pStError.
		/// </summary>
		public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
		{
			try
			{
                object[] _pDataIN, _pDataOUT;

                _pDataIN = (object[]) pDataIN;

                int Result;

                Result = com.EjecutarSQL(_pDataIN, out _pDataOUT, out pStError);

                pDataOUT = _pDataOUT;

                return Result;
            }
            catch(FaultException Falla)
            {
                throw new COMException(Falla.Message);
            }
            catch(CommunicationException)
            {
                InicializaServer();
                // Locals from the try block are out of scope in this handler, so the input is cast
                // again for the retry.
                var _pDataIN = (object[])pDataIN;
                object[] _pDataOUT;
                var Result = com.EjecutarSQL(_pDataIN, out _pDataOUT, out pStError);
                pDataOUT = _pDataOUT;
                return Result;
            }
            catch(TimeoutException)
            {
                InicializaServer();
                var _pDataIN = (object[])pDataIN;
                object[] _pDataOUT;
                var Result = com.EjecutarSQL(_pDataIN, out _pDataOUT, out pStError);
                pDataOUT = _pDataOUT;
                return Result;
            }
			catch(Exception e)
			{
				throw new COMException(e.GetType().FullName + "  " + e.Message);
			}
		}

        #endregion
        #region Constructores

        /// <summary>
        /// Does nothing; COM activation needs this parameterless constructor, and the proxy only
        /// exists after Set_Appserver.
        /// </summary>
        public KEdFacto()
		{
		}
        #endregion

        #region Discovery
        /// <summary>
        /// Each call builds a new proxy from the two values and replaces com, and keeps the values
        /// for later reconnects.
        /// </summary>
        public void Set_Appserver(string valueA, string valueB)
        {
            g_valueA = valueA;
            g_valueB = valueB;
            com = new ServiceWrapper<ServiceReference.IKEdFactoWCF>(valueA,valueB).Channel;
        }
        #endregion

        #region Close Channel
        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Runs only if a proxy was ever created; the cast requires the proxy to implement
        /// IClientChannel.
        /// </summary>
        public void Dispose()
        {
            //Closes communication...
            if (com != null)
            {
                // A faulted channel is aborted because Close on a faulted WCF channel throws; any
                // other state is closed normally.
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)com).Abort();
                }
                else
                {
                    ((IClientChannel)com).Close();
                }
            }
        }

        #endregion
    }
}
