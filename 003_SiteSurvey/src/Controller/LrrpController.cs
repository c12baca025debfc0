using System;
using Garlevik.Lrrp;
using Garlevik.Lrrp.Model;

namespace SiteSurvey.Controller
{
    /// <summary>
    /// Single shared wrapper that forwards errors and responses to one callback of each kind. The
    /// callbacks are static, so only the latest caller to register receives them.
    /// </summary>
    public class LrrpController
    {
        private LrrpController()
        {
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static LrrpController Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LrrpController();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Gets the lrrp instance.
        /// </summary>
        /// <value>
        /// The lrrp instance.
        /// </value>
        private ILrrp LrrpInstance
        {
            get
            {
                // Created once and reused across connects; Disconnect leaves it in place.
                if (_lrrp == null)
                {
                    _lrrp = new Lrrp(OnError);
                }
                return _lrrp;
            }
        }

        /// <summary>
        /// Connects the specified ip.
        /// </summary>
        /// <param name="ip">The ip.</param>
        /// <param name="callback">The callback.</param>
        /// <exception cref="ArgumentException">Lrrp Error: Invalid Ip Address.</exception>
        public void Connect(string ip, Lrrp.ErrorDelegate callback)
        {
            try
            {
                // The address is checked before the callback, so an invalid address is the error
                // reported first. Any failure here disconnects, then rethrows.
                if (Util.IsValidIP(ip))
                {
                    if (callback == null)
                    {
                        throw new ArgumentException("Lrrp Error: Function callback null.");
                    }

                    _errorCallBack = callback;
                    LrrpInstance.Connect(ip);
                }
                else
                {
                    throw new ArgumentException("Lrrp Error: Invalid Ip Address.");
                }
            }
            catch (Exception e)
            {
                // Errors during cleanup are ignored so the original exception is the one rethrown.
                try
                {
                    Disconnect();
                }
                catch (Exception)
                {
                    // Ignore
                }
                throw e;
            }
        }

        /// <summary>
        /// Disconnects this instance.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                if (_lrrp != null)
                {
                    _lrrp.Disconnect();
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // Cleared in finally so the callbacks stop even when the disconnect itself throws.
                _errorCallBack = null;
                _responseCallback = null;
            }
        }

        /// <summary>
        /// Sends the immediate request.
        /// </summary>
        /// <param name="callback">The callback.</param>
        /// <param name="state">The state this is a TAG to control</param>
        /// <exception cref="ArgumentNullException">Lrrp Error: Function callback null.</exception>
        public void SendImmediateRequest(Lrrp.ResponseDelegate callback, object state)
        {
            try
            {
                if (callback == null)
                {
                    throw new ArgumentNullException("Lrrp Error: Function callback null.");
                }

                // Stored before the request is sent, so a response that arrives at once finds it.
                _responseCallback = callback;

                // The library gets the internal handler, which forwards to the stored callback.
                // state is passed through unchanged.
                LrrpInstance.SendImmediateRequest(RequestFlags.AllElements, new Lrrp.ResponseDelegate(OnStatusResponse), state);
            }
            catch (Exception e)
            {
                try
                {
                    Disconnect();
                }
                catch (Exception)
                {
                    // Ignore
                }
                throw e;
            }
        }

        /// <summary>
        /// Called when [status response].
        /// </summary>
        /// <param name="lrrpReport">The LRRP report.</param>
        /// <param name="state">The state this is a TAG to control</param>
        private static void OnStatusResponse(LrrpReport lrrpReport, object state)
        {
            try
            {
                // After Disconnect the callback is null and the response is dropped. Exceptions
                // from the callback are swallowed so they do not propagate into the library.
                if (_responseCallback != null)
                {
                    _responseCallback(lrrpReport, state);
                }
            }
            catch (Exception)
            {
                // Ignore
            }
        }

        /// <summary>
        /// Called when [error].
        /// </summary>
        /// <param name="error">The error.</param>
        private static void OnError(int error)
        {
            try
            {
                // Same rule as for responses: errors are dropped once cleared, and callback
                // exceptions stay here.
                if (_errorCallBack != null)
                {
                    _errorCallBack(error);
                }
            }
            catch (Exception)
            {
                // Ignore
            }
        }

        private static LrrpController _instance;
        private static ILrrp _lrrp;
        private static Lrrp.ErrorDelegate _errorCallBack;
        private static Lrrp.ResponseDelegate _responseCallback;
    }
}
