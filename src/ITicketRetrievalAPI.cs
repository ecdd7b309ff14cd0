/*
 * Declares a COM-visible contract for reading values, counts and property presence from a JSON
 * response string, and for fetching a response by URI and document number.
 */
using System;
using System.Runtime.InteropServices;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace TicketRetrievalAPI
{
    /// <summary>
    /// The fixed Guid keeps the interface identity stable for COM clients, and InterfaceIsIUnknown
    /// exposes it through IUnknown only, without IDispatch late binding.
    /// </summary>
    [ComVisible(true), Guid("FD9CB6F7-2155-453C-98A3-74A0FCEBD18C"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ITicketRetrievalAPI
    {
        string GetValueOfTypeString(string JSONResponse, string pattern);
        int GetObjectCount(string JSONResponse, string pattern);
        bool CheckIfPropertyExist(string JSONResponse, string pattern);
        string GetTicketRetrievalResponse(string strUri, string docNumber);
    }
}
