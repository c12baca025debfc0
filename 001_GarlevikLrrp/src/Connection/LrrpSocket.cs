/*
 * Wraps one IPv4 UDP client that sends request bytes to one remote endpoint and passes every
 * received datagram to a single callback. Connect binds the socket, sets the default remote
 * endpoint and starts the receive loop, so it must run before SendData. Each completed receive
 * queues the next one before the handler runs. The receive callback and Disconnect share one lock,
 * so closing waits for a running handler to finish; sends take no lock.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Garlevik.Lrrp.Exceptions;

namespace Garlevik.Lrrp.Connection
{
    public class LrrpSocket
    {       
        #region Delegates

        public delegate void ReceiveDataDelegate(byte[] mbxml);
        public delegate void SentDataDelegate(byte[] mbxml, object state);

        #endregion Delegates

        #region Events

        /// <summary>
        /// Holds only the callback given to Connect, set by assignment rather than +=, so a later
        /// Connect replaces it.
        /// </summary>
        public event ReceiveDataDelegate OnResponseReceived;

        #endregion Events

        #region Member Variables

        /// <summary>
        /// Shared by Disconnect and the receive callback; the response handler runs while this lock
        /// is held.
        /// </summary>
        private Object lockThis = new Object();
        private UdpClient _udpSocket;
        private IPEndPoint _ipEndPoint;
        private AsyncCallback _asyncCallBack;
        private IAsyncResult _asyncResult;

        #endregion Member Variables

        #region Public Attributes

        public bool IsConnected
        {
            get 
            {
                // Connected on UDP only means a default remote endpoint is set, not that the radio
                // answered. Client.Connected is not asked: a receive error such as an ICMP
                // unreachable clears it, though the socket still sends and receives.
                return _udpSocket != null && _udpSocket.Client != null; 
            }
        }

        #endregion Public Attributes

        #region Methods

        /// <summary>
        /// The same port number is used for the local bind and for the remote endpoint: port 4001
        /// binds local 4001 and sends to ip:4001. The first receive is started only after
        /// Client.Connected reports the connect; otherwise LrrpNotConnectedException is thrown.
        /// </summary>
        public void Connect(IPAddress ip, int port, ReceiveDataDelegate callback)
        {
            try 
            {
                if (callback == null)
                {
                    throw new LrrpInvalidParameterException();
                }
                this.OnResponseReceived = callback;
                _udpSocket = new UdpClient(port, AddressFamily.InterNetwork);
                _ipEndPoint = new IPEndPoint(ip, port);
                _udpSocket.Connect(_ipEndPoint);
                // Only the first receive uses this cached delegate; the callback creates a new
                // delegate for each later receive.
                if (_asyncCallBack == null)
                {
                    _asyncCallBack = new AsyncCallback(ReceiveDataCallback);
                }
                if (_udpSocket.Client.Connected)
                {
                   _asyncResult = _udpSocket.BeginReceive(_asyncCallBack, null);
                }
                else
                {
                    throw new LrrpNotConnectedException();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns true only when the whole buffer went out as one datagram to the default remote
        /// endpoint. A null buffer returns false without sending, and a short send throws
        /// LrrpSocketSendDataException. There is no socket before Connect, so a send at that point
        /// throws.
        /// </summary>
        public bool SendData(byte[] mbxml)
        {
            try
            {
                int size = 0;
                if (mbxml != null)
                {
                    size = _udpSocket.Send(mbxml, mbxml.Length);
                    if (size != mbxml.Length)
                    {
                        throw new LrrpSocketSendDataException();
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return false;
        }

        /// <summary>
        /// Does nothing if Connect never ran. Because it takes the lock, a handler already running
        /// finishes before the socket closes.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                lock (lockThis)
                {
                    if (_udpSocket != null && _udpSocket.Client != null)
                    {
                        _udpSocket.Close();
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion Methods

        #region CallBack Methods

        private void ReceiveDataCallback(IAsyncResult ar)
        {
            try
            {
                lock (lockThis)
                {
                    if (_udpSocket != null && _udpSocket.Client != null)
                    {
                        // Passing _ipEndPoint by ref makes EndReceive overwrite it with the
                        // sender's address.
                        byte[] mbxml = _udpSocket.EndReceive(ar, ref _ipEndPoint);                        
                        // Notificar que hay nuevo
                        _udpSocket.BeginReceive(new AsyncCallback(ReceiveDataCallback), null);
                        if (OnResponseReceived != null)
                        {
                            OnResponseReceived(mbxml);                            
                        }
                    }
                }
            }
            catch (SocketException)
            {
                // A receive error, such as an ICMP unreachable after a send, ends only this
                // receive: the next one is queued while the socket is open.
                lock (lockThis)
                {
                    if (_udpSocket != null && _udpSocket.Client != null)
                    {
                        _udpSocket.BeginReceive(new AsyncCallback(ReceiveDataCallback), null);
                    }
                }
            }
            catch (Exception)
            {
                // An error from the handler leaves the socket open, its next receive already
                // queued; a closed socket ends the loop.
            } 
        }

        #endregion CallBack Methods
    }
}
