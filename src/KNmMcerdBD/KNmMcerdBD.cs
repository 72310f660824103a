/*
 * Exposes a COM object that forwards each call to a WCF channel of IKNmMcerdWCF. It adapts COM
 * variants such as DBNull or plain objects to the object[] the contract expects, and turns
 * failures into COMException. Set_Appserver must run first, since it is the only place the channel
 * field is assigned. ProgramLogin then keeps its input so InicializaServer can rebuild the channel
 * and log in again with the same data. Some methods recover from a CommunicationException by
 * reconnecting and calling once more, while others report the stored inactivity message.
 * FaultException derives from CommunicationException, so its catch must stay ahead of the
 * CommunicationException catch.
 */
#region Using directives
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KNmMcerdBD.ServiceReference;
using KactusDiscovery;
#endregion
namespace KNmMcerdBD
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("1E2DEDD7-1AC0-44FC-B608-7B91D8BCD1B5")]
	[ProgId("KNmMcerdBD.KNmMcerd")]
	public class KNmMcerd : IKNmMcerd, Midas.IAppServer, IDisposable
	{
		#region Private fields
		/// <summary>
		/// The WCF channel that every forwarded call goes through; it is assigned only in
		/// Set_Appserver and is closed or aborted in Dispose.
		/// </summary>
		private KNmMcerdBD.ServiceReference.IKNmMcerdWCF com;
		/// <summary>
		/// Input of the last ProgramLogin call, which InicializaServer replays when a reconnect has
		/// to log in again.
		/// </summary>
		private object g_data_in;
		/// <summary>
		/// This field and g_Txterror receive the output of the replayed login; g_Txterror carries
		/// the error text thrown when that login returns 1.
		/// </summary>
		private object g_data_out;
		private string g_Txterror;
        private string g_servidor;
        private string g_puerto;
		/// <summary>
		/// Inactivity text appended to the exception type name for communication or timeout
		/// failures, for example "System.TimeoutException" followed directly by this text, or after
		/// two spaces in the later methods.
		/// </summary>
		string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
		#endregion

		#region Private methods

		/// <summary>
		/// Rebuilds the channel from the stored server and port, then repeats the login with the
		/// stored input. A status of 1 becomes a COMException with the error text; ProgramLogin
		/// also returns 1 on communication or timeout errors. Requires an earlier Set_Appserver and
		/// ProgramLogin.
		/// </summary>
		private void InicializaServer()
		{
			Set_Appserver(g_servidor,g_puerto);
			if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
			{
				throw new COMException(g_Txterror);
			}
		}
		#endregion
		/// <summary>
		/// Leaves the channel unset; COM creates the object through this parameterless constructor,
		/// so Set_Appserver has to be called before anything else.
		/// </summary>
		public KNmMcerd() { }
		#region IKNmMcerd Members
		
		public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
		{ 
			object resp;
			try
			{
				resp = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
				// A null reply is handed to the COM caller as DBNull.Value instead of null.
				if (resp == null)
				{
					return DBNull.Value;
				}
				else
				{
					return resp;
					
				}
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException)
			{
				// Reconnect and call once more; an exception from this second call leaves the
				// method as is, without COMException wrapping.
				InicializaServer();
				resp = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
				if (resp == null)
				{
					return DBNull.Value;
				}
				else
				{
					return resp;
				}
			}
			catch (TimeoutException ex)
			{
				// The channel is rebuilt for later calls, but this call is not repeated; the
				// caller gets the inactivity message.
				InicializaServer();
				throw new COMException(ex.GetType().FullName + Message);
			}
			catch (Exception ex)
			{
				throw new COMException(ex.GetType().FullName + ex.Message);
			}
		}
 
		public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
		{
			// Normalize the COM inputs before the call: null command text becomes "" and DBNull
			// parameters become "".
			if (CommandText == null)
			{
				CommandText = "";
			}

			if (Params is DBNull)
			{
				Params = "";
			}
			object[] obj;
			// The contract takes object[], so a non-array value is wrapped. For example, DBNull
			// becomes "" and then [""], while object[]{1, 2} passes through unchanged.
			if (Params is Object[] && !(Params is DBNull))
				obj = (object[])Params;
			else
			{
				obj = new object[1];
				obj[0] = Params;
			}

            object resp;
            try
            {
                resp = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref obj, ref OwnerData);
                // The caller's Params is reset to "" after the call, rather than receiving the
                // parameters returned in obj.
                Params = "";
                return resp;
            }
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException)
			{
				// Here both communication errors and timeouts reconnect and repeat the call once.
				InicializaServer();
				resp = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref obj, ref OwnerData);
				Params = "";
				return resp;
			}
			catch (TimeoutException)
			{
				InicializaServer();
				resp = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref obj, ref OwnerData);
				Params = "";
				return resp;
			}
			catch (Exception ex)
			{
				throw new COMException(ex.GetType().FullName + ex.Message);
			}
		}
 
		public object AS_DataRequest(string ProviderName, object Data)
		{
			object[] obj;
			// Data must be DBNull or an object[]; DBNull becomes [""]. The cast sits outside the
			// try, so an InvalidCastException for other types is not turned into a COMException.
			if (!(Data is DBNull))
				obj = (object[])Data;
			else
			{
				obj = new object[1];
				obj[0] = "";
			}
			try
			{
				return com.AS_DataRequest(ProviderName, obj);
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException)
			{
				// Reconnect and retry once; timeouts are reported, not retried.
				InicializaServer();
				return com.AS_DataRequest(ProviderName, obj);
			}

			catch (TimeoutException ex)
			{
				throw new COMException(ex.GetType().FullName + Message);
			}
			catch (Exception ex)
			{
				throw new COMException(ex.GetType().FullName + ex.Message);
			}
		}

		public object AS_GetProviderNames()
		{
			try
			{
				return com.AS_GetProviderNames();
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException)
			{
				// Same reconnect-and-retry-once handling as AS_DataRequest.
				InicializaServer();
				return com.AS_GetProviderNames();
			}
			catch (TimeoutException ex)
			{
				throw new COMException(ex.GetType().FullName + Message);
			}
			catch (Exception ex)
			{
				throw new COMException(ex.GetType().FullName + ex.Message);
			}
		}
 
		public object AS_GetParams(string ProviderName, ref object OwnerData)
		{
			try
			{
				return com.AS_GetParams(ProviderName, ref OwnerData);
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException)
			{
				// Same reconnect-and-retry-once handling as AS_DataRequest.
				InicializaServer();
				return com.AS_GetParams(ProviderName, ref OwnerData);
			}
			catch (TimeoutException ex)
			{
				throw new COMException(ex.GetType().FullName + Message);
			}
			catch (Exception ex)
			{
				throw new COMException(ex.GetType().FullName + ex.Message);
			}
		}
 
		public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
		{
			try
			{
				return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException)
			{
				// Same reconnect-and-retry-once handling as AS_DataRequest.
				InicializaServer();
				return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
			}
			catch (TimeoutException ex)
			{
				throw new COMException(ex.GetType().FullName + Message);
			}
			catch (Exception ex)
			{
				throw new COMException(ex.GetType().FullName + ex.Message);
			}
		}
 
		public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
		{
			try
			{
				com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException Comm)
			{
				// Communication errors are reported with their own message and no reconnect,
				// unlike the other AS_ methods.
				throw new COMException(Comm.Message);
			}
			catch (TimeoutException ex)
			{
				throw new COMException(ex.GetType().FullName + Message);
			}
			catch (Exception ex)
			{
				throw new COMException(ex.GetType().FullName + ex.Message);
			}
		}
 	
        /// <summary>
        /// Stores server and port for InicializaServer, then replaces the channel with the Channel
        /// of a new ServiceWrapper for that endpoint.
        /// </summary>
        public void Set_Appserver(string servidor, string puerto)
        {
            g_servidor = servidor;
            g_puerto = puerto;
            com = new ServiceWrapper<KNmMcerdBD.ServiceReference.IKNmMcerdWCF>(servidor, puerto).Channel;
        }

        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
		{
			try
			{
				// Saved before the call, so a later reconnect can replay this login even if this
				// attempt fails.
				g_data_in = p_data_in;
				// The input must be an object[] or null; any other type throws
				// InvalidCastException, which the last catch rethrows as a COMException.
				object[] item_in = (object[])p_data_in;
				object[] item_out;
				int resp = com.ProgramLogin(item_in, out item_out, out p_txtError);
				p_data_out = item_out;
				return resp;
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException ex)
			{
                // Connection failures and timeouts are returned, not thrown: status 1, output 0
                // and the exception text, which InicializaServer treats as a failed login.
                p_data_out = 0;
                p_txtError = ex.Message;
				return 1;
			}
			catch (TimeoutException ex)
			{
				p_data_out = 0;
				p_txtError = ex.Message;
				return 1;
			}
			catch (Exception ex)
			{
				throw new COMException(ex.Message);
			}
		}

		public int Generic(object pDataIN, out object pDataOUT)
		{
			object[] item_in;
			// DBNull input becomes [""]; the cast of any other value happens before the try, so a
			// non-array throws InvalidCastException unwrapped.
			if (pDataIN is DBNull)
			{
				item_in = new object[1];
				item_in[0] = "";
			}
			else
			{
				item_in = (object[])pDataIN;
			}
			try
			{
				object[] item_out;
				int resp = com.Generic(item_in, out item_out);
				pDataOUT = item_out;
				return resp;
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException ex)
			{ 
				// No reconnect here; communication failures and timeouts are both reported with
				// the inactivity message.
				throw new COMException(ex.GetType().FullName + Message); 
			}
			catch (TimeoutException ex)
			{
				throw new COMException(ex.GetType().FullName + Message);
			}
			catch (Exception ex)
			{
				throw new COMException(ex.GetType().FullName + ex.Message);
			}
		}

		public System.DateTime BuscarFechaServidor()
		{
			try
			{
				return com.BuscarFechaServidor();
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException ex)
			{
				// Two spaces separate the type name from the message in this and the following
				// methods.
				throw new COMException(ex.GetType().FullName + "  " + Message);
			}
			catch (TimeoutException ex)
			{
				throw new COMException(ex.GetType().FullName + "  " + Message);
			}
			catch (Exception ex)
			{
				throw new COMException(ex.GetType().FullName + "  " + ex.Message);
			}
		}


		public void ActualizarSalidas(string pStCodProg)
		{
			try
			{
				com.ActualizarSalidas(pStCodProg);
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException ex)
			{
				throw new COMException(ex.GetType().FullName + "  " + Message);
			}
			catch (TimeoutException ex)
			{
				throw new COMException(ex.GetType().FullName + "  " + Message);
			}
			catch (Exception ex)
			{
				throw new COMException(ex.GetType().FullName + "  " + ex.Message);
			}
		}

		public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
		{
			try
			{
				// The cast is inside the try, so a non-array input surfaces as a COMException
				// naming InvalidCastException.
				object[] item_in = (object[])pArrPrograma;
				object[] item_out;
				com.BuscarPathProgramaArreglo(item_in, pStParams, pStTipUsua, pStCodUsua, out item_out);
				pDataOUT = item_out;
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException ex)
			{
				throw new COMException(ex.GetType().FullName + "  " + Message);
			}
			catch (TimeoutException ex)
			{
				throw new COMException(ex.GetType().FullName + "  " + Message);
			}
			catch (Exception ex)
			{
				throw new COMException(ex.GetType().FullName + "  " + ex.Message);
			}
		}

		public int GenerarRMT(object pDataIN)
		{
			try
			{
				// A non-array input fails inside the try and is reported as a COMException.
				object[] item_in = (object[])pDataIN;
				return com.GenerarRMT(item_in);
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException ex)
			{ 
				throw new COMException(ex.GetType().FullName + "  " + Message); 
			}
			catch (TimeoutException ex)
			{
				throw new COMException(ex.GetType().FullName + "  " + Message);
			}
			catch (Exception ex)
			{
				throw new COMException(ex.GetType().FullName + "  " + ex.Message);
			}
		}

		public void AsignaEmpresa(object pDataIN)
		{
			try
			{
				object[] item_in = (object[])pDataIN;
				// No reconnect here; any failure is only reported to the caller.
				com.AsignaEmpresa(item_in);
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException ex)
			{
				throw new COMException(ex.GetType().FullName + "  " + Message);
			}
			catch (TimeoutException ex)
			{
				throw new COMException(ex.GetType().FullName + "  " + Message);
			}
			catch (Exception ex)
			{
				throw new COMException(ex.GetType().FullName + "  " + ex.Message);
			}
            
		}

		public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
		{
			try
			{
				object[] item_in = (object[])pDataIN;
				object[] item_out;
				int resp = com.EjecutarSQL(item_in, out item_out, out pStError);
				pDataOUT = item_out;
				return resp; 
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException)
			{
				// Reconnect and run the SQL call once more with the same input and outputs.
				InicializaServer(); 
				object[] item_in = (object[])pDataIN;
				object[] item_out;
				int resp = com.EjecutarSQL(item_in, out item_out, out pStError);
				pDataOUT = item_out;
				return resp;
			}
			catch (TimeoutException ex)
			{
				// The channel is rebuilt for later calls, but this statement is not rerun.
				InicializaServer(); 
				throw new COMException(ex.GetType().FullName + "  " + Message);
			}
			catch (Exception ex)
			{
				throw new COMException(ex.GetType().FullName + "  " + ex.Message);
			}
		}

        #endregion

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

		public void Dispose()
		{
			if (com != null)
			{
				// Close on a faulted channel throws, so a faulted channel is aborted; otherwise it
				// is closed normally.
				if (((IClientChannel)com).State == System.ServiceModel.CommunicationState.Faulted)
				{
					((IClientChannel)com).Abort();
				}
				else
				{
					((IClientChannel)com).Close();
				}
			}
		}
    }
}
