/*
 * Declares the COM-visible contract, under a fixed GUID, that COM clients call: Set_Appserver
 * picks the server and port, ProgramLogin returns a status code with output data and error text,
 * and the other methods pass variant payloads through.
 */
using System;
using System.Runtime.InteropServices;

namespace KNmMcerdBD
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [Guid("562F1B19-A4D5-4569-94CA-D05350406479")]
    public interface IKNmMcerd
    {
        void Set_Appserver(string servidor, string puerto);

        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);

        int Generic(object pDataIN, out object pDataOUT);

        System.DateTime BuscarFechaServidor();

        void ActualizarSalidas(string pStCodProg);

        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);

        int GenerarRMT(object pDataIN);

        void AsignaEmpresa(object pDataIN);

        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }
}
