/*
 * Public client that the application creates with an error delegate; failures to connect or send
 * are reported as error codes on that delegate and a false return, not as exceptions. Every
 * instance shares one controller, so a Connect or Disconnect made through one instance affects all
 * of them. Each request carries a tuple of this instance, the caller's callback and its state. The
 * controller hands the tuple back with the report, and the instance that sent the request unwraps
 * it and calls the callback. Errors raised by the controller reach every instance.
 */
using System;
using Garlevik.Lrrp.Exceptions;
using Garlevik.Lrrp.Model;
using Garlevik.Lrrp.Controller;
using System.Net;

namespace Garlevik.Lrrp
{
    /// <summary>
    /// API send and receive Location and Request Response Protocol
    /// </summary>
    public class Lrrp : ILrrp
    {
        public delegate void ErrorDelegate(Int32 result);
        public delegate void ResponseDelegate(LrrpReport lrrpReport, object state);

        private event ErrorDelegate OnError;
        
        /// <summary>
        /// A null delegate throws LrrpInvalidParameterException; otherwise this instance subscribes
        /// three handlers to the shared controller.
        /// </summary>
        public Lrrp(ErrorDelegate onError)
        {
            if (onError == null)
            {
                throw new LrrpInvalidParameterException();
            }
            else
            {
                OnError = onError;                
                LrrpController.Instance.OnImmediateReport += new LrrpController.ReportDelegate(ResponseImmediateRequest);
                LrrpController.Instance.OnTriggerReport += new LrrpController.ReportDelegate(ResponseTriggerRequest);
                LrrpController.Instance.OnError += new LrrpController.ErrorDelegate(HandlerOnError);
            }
        }

        /// <summary>
        /// A parsed address connects on Constants.LRRP_PORT.
        /// </summary>
        public void Connect(string ip)
        {
            IPAddress address;
            if (IPAddress.TryParse(ip, out address))
            {
                Connect(address, Constants.LRRP_PORT);
            }
            else
            {
                // A malformed address is a connect failure like any other.
                OnError((int)Constants.LRRP_ERROR_CODE.CONNECTION_ERROR);
            }
        }

        public void Connect(IPAddress ip)
        {
            Connect(ip, Constants.LRRP_PORT);
        }

        /// <summary>
        /// Any failure in binding, connecting or starting the receive becomes CONNECTION_ERROR, and
        /// the original exception and its code are discarded.
        /// </summary>
        public void Connect(IPAddress ip, int port)
        {
            try
            {
                LrrpController.Instance.Connect(ip, port);
            }
            catch (Exception)
            {
                if (OnError != null)
                {
                    OnError((int)Constants.LRRP_ERROR_CODE.CONNECTION_ERROR);
                }
            }
        }

        public void Disconnect()
        {
            try
            {
                LrrpController.Instance.Disconnect();
            }
            catch (Exception)
            {
                OnError((int)Constants.LRRP_ERROR_CODE.CONNECTION_ERROR);
            }
        }

        /// <summary>
        /// Returns true only when the frame was sent. On a null callback, no connection or a failed
        /// send it returns false, and an LrrpException's own code is raised on OnError.
        /// </summary>
        public bool SendImmediateRequest(RequestFlags flags, Lrrp.ResponseDelegate callback, object state)
        {
            bool result = false;
            Int32 error = 0;
            try
            {
                if (callback == null)
                {
                    throw new LrrpInvalidParameterException();
                }
                // The callback goes with its request, so each report reaches the callback that
                // asked for it.
                result = LrrpController.Instance.SendImmediateRequest(flags, Tuple.Create(this, callback, state));
            }
            catch (LrrpException le)
            {
                error = le.ErrorCode;
            }
            catch (Exception)
            {
                // SEND_IMMEDIATE_REQUEST_ERROR marks an unexpected non-Lrrp failure while sending.
                error = (int)Constants.LRRP_ERROR_CODE.SEND_IMMEDIATE_REQUEST_ERROR;
            }
            if (OnError != null && error != 0)
            {
                OnError(error);
            }
            return result;
        }

        /// <summary>
        /// Works like SendImmediateRequest. A non-positive interval is refused by the controller,
        /// and unexpected failures get the same SEND_IMMEDIATE_REQUEST_ERROR code.
        /// </summary>
        public bool SendTriggerRequest(Int32 interval, RequestFlags flags, Lrrp.ResponseDelegate callback, object state)
        {
            bool result = false;
            Int32 error = 0;
            try
            {
                if (callback == null)
                {
                    throw new LrrpInvalidParameterException();
                }
                // As in SendImmediateRequest, each triggered report goes to its request's callback.
                result = LrrpController.Instance.SendTriggerRequest(interval, flags, Tuple.Create(this, callback, state));
            }
            catch (LrrpException le)
            {
                error = le.ErrorCode;
            }
            catch (Exception)
            {
                error = (int)Constants.LRRP_ERROR_CODE.SEND_IMMEDIATE_REQUEST_ERROR;
            }
            if (OnError != null && error != 0)
            {
                OnError(error);
            }
            return result;
        }

        /// <summary>
        /// Unlike the other members, this passes the controller's exceptions through to the caller.
        /// </summary>
        public byte[] GetBinarySendImmediateRequest(RequestFlags flags)
        {
            return LrrpController.Instance.GetBinarySendImmediateRequest(flags);
        }

        /// <summary>
        /// The state is cast without a check, so it must be the tuple built by this class's send
        /// methods. An exception from the callback is rethrown to the controller, which reports it
        /// through OnError.
        /// </summary>
        private void ResponseImmediateRequest(LrrpReport lrrpReport, object state)
        {
            try
            {
                // Every Lrrp hears every report; only the one that sent the request answers it.
                Tuple<Lrrp, ResponseDelegate, object> request = (Tuple<Lrrp, ResponseDelegate, object>)state;
                if (request.Item1 == this)
                {
                    request.Item2(lrrpReport, request.Item3);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// This path has no try block, but exceptions from the callback still reach the controller
        /// in the same way.
        /// </summary>
        private void ResponseTriggerRequest(LrrpReport lrrpReport, object state)
        {
            Tuple<Lrrp, ResponseDelegate, object> request = (Tuple<Lrrp, ResponseDelegate, object>)state;
            if (request.Item1 == this)
            {
                request.Item2(lrrpReport, request.Item3);
            }
        }

        /// <summary>
        /// Forwards each controller error; when several instances exist, each instance's delegate
        /// receives it.
        /// </summary>
        private void HandlerOnError(Int32 error)
        {
            if (OnError != null)
            {
                OnError(error);
            }
        }


    }
}
