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

        private event ResponseDelegate OnImmediateRequest;
        private event ResponseDelegate OnTriggerRequest;
        private event ErrorDelegate OnError;
        
        /// <summary>
        /// Every instance adds handlers to the shared controller, and none are removed, so each
        /// Lrrp created receives every report and error.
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

        public void Connect(string ip)
        {
            // Port 4001 is the default for both the local bind and the remote radio.
            Connect(IPAddress.Parse(ip), 4001);
        }

        public void Connect(IPAddress ip)
        {
            Connect(ip, 4001);
        }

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
                    // Any connect failure is reduced to -1; the original exception is dropped.
                    OnError(-1);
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
                // Unlike Connect, this does not check OnError for null, though the constructor
                // ensures it is set.
                OnError(-1);
            }
        }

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
                // Replaces, rather than adds to, the callback, so only the last caller's callback
                // gets immediate reports.
                OnImmediateRequest = callback;
                result = LrrpController.Instance.SendImmediateRequest(flags, state);
            }
            catch (LrrpException le)
            {
                error = le.ErrorCode;
            }
            catch (Exception)
            {
                // Code -490 marks an unexpected non-Lrrp failure while sending.
                error = -490;
            }
            // Errors are reported through the delegate and the method returns false; nothing is
            // thrown to the caller.
            if (OnError != null && error != 0)
            {
                OnError(error);
            }
            return result;
        }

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
                // Replaces the callback as SendImmediateRequest does; each triggered report goes
                // to the last callback given.
                OnTriggerRequest = callback;
                result = LrrpController.Instance.SendTriggerRequest(interval, flags, state);
            }
            catch (LrrpException le)
            {
                error = le.ErrorCode;
            }
            catch (Exception)
            {
                error = -490;
            }
            if (OnError != null && error != 0)
            {
                OnError(error);
            }
            return result;
        }

        public byte[] GetBinarySendImmediateRequest(RequestFlags flags)
        {
            return LrrpController.Instance.GetBinarySendImmediateRequest(flags);
        }

        private void ResponseImmediateRequest(LrrpReport lrrpReport, object state)
        {
            try
            {
                if (OnImmediateRequest != null)
                {
                    OnImmediateRequest(lrrpReport, state);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void ResponseTriggerRequest(LrrpReport lrrpReport, object state)
        {
            if (OnTriggerRequest != null)
            {
                OnTriggerRequest(lrrpReport, state);
            }
        }

        private void HandlerOnError(Int32 error)
        {
            if (OnError != null)
            {
                OnError(error);
            }
        }


    }
}
