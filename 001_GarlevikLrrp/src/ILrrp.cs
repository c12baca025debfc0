using System;
using System.Net;
using Garlevik.Lrrp.Model;

namespace Garlevik.Lrrp
{
    /// <summary>
    /// Public surface of the client; errors go to the error delegate given to Lrrp, not to
    /// exceptions.
    /// </summary>
    public interface ILrrp
    {
        void Connect(string ip);

        void Connect(IPAddress ip);

        void Connect(IPAddress ip, int port);

        void Disconnect();

        bool SendImmediateRequest(RequestFlags flags, Lrrp.ResponseDelegate callback, object state);

        bool SendTriggerRequest(Int32 interval, RequestFlags flags, Lrrp.ResponseDelegate callback, object state);


        /// <summary>
        /// Builds the request bytes without sending; it still uses up a request id.
        /// </summary>
        byte[] GetBinarySendImmediateRequest(RequestFlags flags);
    }
}
