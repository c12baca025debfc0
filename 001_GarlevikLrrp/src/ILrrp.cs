using System;
using System.Net;
using Garlevik.Lrrp.Model;

namespace Garlevik.Lrrp
{
    /// <summary>
    /// Defines the events and methods used to connnect to a LRRP server.
    /// Public surface of the client; errors go to the error delegate given to Lrrp, not to
    /// exceptions.
    /// </summary>
    public interface ILrrp
    {
        /// <summary>
        /// Connect to the server.
        /// </summary>
        /// <param name="ip">IP addess of the server.</param>
        void Connect(string ip);

        /// <summary>
        /// Connnect to the server.
        /// </summary>
        /// <param name="ip">IP address of the server.</param>
        void Connect(IPAddress ip);

        /// <summary>
        /// Connnect to the server.
        /// </summary>
        /// <param name="ip">IP address of the server.</param>
        /// <param name="port">IP port of the server.</param>
        void Connect(IPAddress ip, int port);

        /// <summary>
        /// Disconnect from the server.
        /// </summary>
        void Disconnect();
        
        /// <summary>
        /// Send to the server the FormCommand, then raise the <see cref="Lrrp.ResponseDelegate"/> event after recieve a response from the server.
        /// </summary>
        /// <param name="flags">Request options.</param>
        /// <param name="callback">Callback for the result of the operation.</param>
        /// <param name="state">State managed by the caller.</param>
        /// <returns></returns>
        bool SendImmediateRequest(RequestFlags flags, Lrrp.ResponseDelegate callback, object state);
     
        /// <summary>
        /// Send to the server the FormCommand, then raise the <see cref="Lrrp.ResponseDelegate"/> event after recieve a response from the server.
        /// </summary>
        /// <param name="interval">Interval in seconds 30-225.</param>
        /// <param name="flags">Request options.</param>
        /// <param name="callback">Callback for the result of the operation.</param>
        /// <param name="state">State managed by the caller.</param>
        /// <returns></returns>
        bool SendTriggerRequest(Int32 interval, RequestFlags flags, Lrrp.ResponseDelegate callback, object state);


        /// <summary>
        /// Gets the binary representation of the frame passed as parameter in the request to send. Used by <see cref="SendImmediateRequest"/> and <see cref="SendTriggerRequest"/>
        /// Builds the request bytes without sending; it still uses up a request id.
        /// </summary>
        /// <param name="flags">Request options</param>
        /// <returns>Binary content of the request</returns>
        byte[] GetBinarySendImmediateRequest(RequestFlags flags);
    }

    /// <summary>
    /// 
    /// $1.5.9.1.3 < RetInfo > Attributes
    /// 
    /// </summary>
    [System.Flags]
    public enum RequestFlags : byte
    {
        /// <summary>
        /// Each flag is a single bit so that options combine; Time | Altitude | ConfidenceLevel
        /// gives 0x07. The top bit of the byte is unassigned, so current combinations range
        /// from 0x00 to 0x7F.
        /// </summary>
        Time = 0x01,
        Altitude = 0x02,
        ConfidenceLevel = 0x04,
        VerticalSpeed = 0x08,
        /// <summary>
        /// A new flag must take the one free bit, 0x80, to stay within the byte without
        /// colliding with existing options.
        /// </summary>
        HorizontalSpeed= 0x10,
        IncludeLatitude = 0x20,
        IncludeLongitude = 0x40,
        IncludeDateTime = Time,
        IncludeAltitude = Altitude,
        IncludeSpeed = HorizontalSpeed,
        AllElements = 0x7F
    }
}
