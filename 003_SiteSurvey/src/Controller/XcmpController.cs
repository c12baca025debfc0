/*
 * Drives a radio site survey over one XCMP connection and LrrpController. RequestRSSIStatus starts
 * a sample: a worker thread optionally keys and unkeys the radio, then an ObjectRequest averages
 * three RSSI readings. HandlerOnRSSI hands that sample to LRRP for an immediate position, and
 * OnLrrpResponse completes it, appends it to the collected list and raises OnRssiResult. One
 * shared timer guards each stage, 5 s for RSSI and 3 s for LRRP, and _waitForResponse lets late
 * replies and timeouts see that a sample was already settled. SaveOutput writes the list in the
 * format and path set by SetPathAttribute.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Timers;
using SiteSurvey.Model;
using Garlevik.Lrrp;
using Garlevik.Lrrp.Model;
using Garlevik.Xcmp;
using Garlevik.Xnl;
using Garlevik.Xcmp.Messages;
using Garlevik.Xnl.Messages;
using System.Linq;
using System.IO;

namespace SiteSurvey.Controller
{
    public class XcmpController
    {
        /// <summary>
        /// Measures one RSSI value: optionally keys and unkeys the radio, then chains RSSI
        /// requests, each reply triggering the next, and delivers the average of three readings as
        /// a new SampleMark through its own OnRssiResult.
        /// </summary>
        private class ObjectRequest
        {
            public event XcmpRssiDelegate OnRssiResult;
            private object _state;
            private MessageSendStatusDelegate _sendStatus;
            private IXcmp _XCMPConnection;
            /// <summary>
            /// Readings gathered so far; the result is produced when this reaches three.
            /// </summary>
            private List<double> _rssiValues = new List<double>(3);
            /// <summary>
            /// When true, the key and unkey cycle is skipped and RSSI is requested at once.
            /// </summary>
            private bool _noKeyUp;

            public ObjectRequest(object state, MessageSendStatusDelegate sendStatus, IXcmp XCMPConnection, bool noKeyUp)
            {
                this._state = state;
                this._sendStatus = sendStatus;
                this._XCMPConnection = XCMPConnection;

                this._XCMPConnection.OnRssiResult -= new Garlevik.Xcmp.XcmpRssiDelegate(HandlerOnRSSIResponse);
                this._noKeyUp = noKeyUp;
            }

            public void RequestRSSIStatus()
            {
                try
                {
                    // Keying and unkeying with a 2 s pause after each takes about 4 s, all inside
                    // the controller's 5 s timeout, which is started before this thread; with
                    // keying, about 1 s remains for the three readings.
                    if (!_noKeyUp)
                    {
                        this._XCMPConnection.SendXcmpTxCtrlRequest(TXControlFunction.Key, 0, this._sendStatus);
                        Thread.Sleep(2000);
                        this._XCMPConnection.SendXcmpTxCtrlRequest(TXControlFunction.Unkey, 0, this._sendStatus);
                        Thread.Sleep(2000);
                    }

                    // Attached just before the first request so its reply is not missed.
                    this._XCMPConnection.OnRssiResult += new Garlevik.Xcmp.XcmpRssiDelegate(HandlerOnRSSIResponse);
                    this._XCMPConnection.SendXcmpRssiRequest(_state, this._sendStatus);
                }
                catch (Exception)
                {
                }
            }

            private void HandlerOnRSSIResponse(double rssiValue, object state)
            {
                try
                {
                    _rssiValues.Add(rssiValue);
                    // Example: replies of -80, -82 and -84 give (-80 - 82 - 84) / 3 = -82. The
                    // first two replies each send the next request below instead.
                    if (_rssiValues.Count >= 3)
                    {
                        // Detached first so further replies on the shared connection no longer
                        // reach this object.
                        this._XCMPConnection.OnRssiResult -= new Garlevik.Xcmp.XcmpRssiDelegate(HandlerOnRSSIResponse);
                        double total = 0;
                        foreach (var rssi in _rssiValues)
                        {
                            total += rssi;
                        }
                        total = total / _rssiValues.Count;

                        // state is unboxed as SampleType; any other state throws, and the catch
                        // below then delivers no result.
                        SampleMark sample = new SampleMark((SampleType)state, total);
                        if (OnRssiResult != null)
                        {
                            OnRssiResult.Invoke(sample, state);
                        }
                        // Cleared so the result is delivered once.
                        this.OnRssiResult = null;
                    }
                    else
                    {
                        this._XCMPConnection.SendXcmpRssiRequest(_state, this._sendStatus);
                    }
                }
                catch (Exception)
                {
                    // On any failure the request goes quiet, leaving the controller's running
                    // timer to report the missing result.
                    this._XCMPConnection.OnRssiResult -= new Garlevik.Xcmp.XcmpRssiDelegate(HandlerOnRSSIResponse);
                    this.OnRssiResult = null;
                }
            }

            /// <summary>
            /// Stops listening, so a request that was given up takes no later reply.
            /// </summary>
            public void Cancel()
            {
                this._XCMPConnection.OnRssiResult -= new Garlevik.Xcmp.XcmpRssiDelegate(HandlerOnRSSIResponse);
                this.OnRssiResult = null;
            }
        }

        public delegate void XcmpConnectionDelegate();
        public delegate void XcmpErrorDelegate(int result);
        /// <summary>
        /// Raised with a completed sample and its SampleType; ObjectRequest uses the same signature
        /// to hand its average to this controller.
        /// </summary>
        public delegate void XcmpRssiDelegate(SampleMark sample, object state);

        public event XcmpConnectionDelegate OnRadioConnect;
        /// <summary>
        /// Carries a code from Constants, or an XcmpError value from the XCMP library cast to int.
        /// </summary>
        public event XcmpErrorDelegate OnError;
        public event XcmpRssiDelegate OnRssiResult;

        private static XcmpController _instance;
        private IXcmp _xcmpConnection;
        /// <summary>
        /// The attached Elapsed handler identifies the stage: XCMPtimeout_Elapsed while RSSI is
        /// measured, LRRPtimeout_Elapsed while the position is awaited.
        /// </summary>
        private System.Timers.Timer _timeout;
        private Thread _requestRssiThread;
        /// <summary>
        /// Latest request, kept so timeouts, send failures and Disconnect can cancel it.
        /// </summary>
        private ObjectRequest _rssiRequest;
        private string _path = string.Empty;
        private string _filename = string.Empty;
        /// <summary>
        /// Sample in progress between the averaged RSSI and the LRRP position; it is completed in
        /// place and then added to the list.
        /// </summary>
        private SampleMark _sample;
        private IList<SampleMark> _collectedPoints;
        private Constants.OUTPUT_FORMAT _outputFormat;
        /// <summary>
        /// Set when a sample is requested and cleared when it is recorded or abandoned; LRRP
        /// errors, LRRP responses and the LRRP timeout act only while it is set.
        /// </summary>
        private bool _waitForResponse;

        public static XcmpController Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new XcmpController();
                }

                return _instance;
            }
        }

        private XcmpController()
        {
            // Connection events are attached once here, for the life of the single instance.
            this._xcmpConnection = new Xcmp();
            this._xcmpConnection.OnConnect += new Garlevik.Xcmp.XcmpConnectionDelegate(HandlerOnConnect);
            this._xcmpConnection.OnError += new Garlevik.Xcmp.XcmpErrorDelegate(HandlerOnXCMPError);
            this._timeout = new System.Timers.Timer();
            this._collectedPoints = new List<SampleMark>();
        }

        public IList<SampleMark> CollectedMarks
        {
            get { return this._collectedPoints; }
        }

        public void Connect()
        {
            // A new connection starts a new survey: previously collected marks are discarded.
            this._collectedPoints.Clear();
            this._waitForResponse = false;

            // Connecting runs on a separate thread; success arrives through HandlerOnConnect and
            // failure through OnError.
            Thread connectThread = new Thread(new ThreadStart(() =>
            {
                try
                {
                    if (!this._xcmpConnection.IsXCMPConnected())
                    {
                        this._xcmpConnection.Connect(Options.Instance.RadioIp, "<XNL_AUTH_KEY>", "9E3779B9");
                    }
                }
                catch (Exception)
                {
                    // Any exception from the library connect is reported as
                    // XNL_XCMP_CONNECTION_ERROR (-197).
                    HandlerOnXCMPError((XcmpError)Constants.XNL_XCMP_CONNECTION_ERROR);
                }
            }));
            connectThread.Start();
        }

        /// <summary>
        /// Handler method OnError Listener for Lrrp commands.
        /// </summary>
        /// <param name="error">Returns a code error from the list on</param>
        private void OnLrrpError(int error)
        {
            // Indoor surveys expect no GPS fix, so a lost signal is ignored and the pending sample
            // waits for the LRRP timeout, which records it without a position.
            if (Options.Instance.IndoorSurvey)
            {
                if (Constants.LRRP_GPS_SIGNAL_LOST == error)
                {
                    return;
                }
            }
            // Both handlers are removed because the error can arrive in either stage.
            this._timeout.Elapsed -= XCMPtimeout_Elapsed;
            this._timeout.Elapsed -= LRRPtimeout_Elapsed;
            this._timeout.Stop();
            // Reported once per pending sample; errors with nothing pending are dropped.
            if (OnError != null && this._waitForResponse)
            {
                this._waitForResponse = false;
                OnError.Invoke(error);
            }
        }

        /// <summary>
        /// Disconnect from XNL
        /// </summary>
        public void Disconnect()
        {
            try
            {
                // Each part has its own try, so LRRP is still disconnected when the XCMP teardown
                // throws.
                try
                {
                    this._waitForResponse = false;
                    if (this._xcmpConnection != null)
                    {
                        this._xcmpConnection.Disconnect();
                    }
                    this._timeout.Stop();
                    this._timeout.Elapsed -= LRRPtimeout_Elapsed;
                    this._timeout.Elapsed -= XCMPtimeout_Elapsed;
                    DestroyThreadRssi();
                }
                catch (Exception)
                {
                }
                try
                {
                    LrrpController.Instance.Disconnect();
                }
                catch (Exception) { }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Send request RSSI and KEYUP 
        /// </summary>
        /// <param name="state">Sample type</param>
        /// <param name="noKeyUp">Avoid keyup</param>
        public void RequestRSSIStatus(object state, bool noKeyUp)
        {
            try
            {
                // Kept in _rssiRequest for cancellation; the averaged result goes to
                // HandlerOnRSSI.
                ObjectRequest objReq = this._rssiRequest = new ObjectRequest(state, HandlerSendStatusResponse, this._xcmpConnection, noKeyUp);
                objReq.OnRssiResult += new XcmpRssiDelegate(HandlerOnRSSI);
                this._requestRssiThread = new Thread(new ThreadStart(objReq.RequestRSSIStatus));

                // The timer starts before the worker thread, so the 5 s covers the key cycle and
                // all three readings.
                this._waitForResponse = true;
                this._timeout.Interval = 5000;
                this._timeout.Elapsed += XCMPtimeout_Elapsed;
                this._timeout.Start();
                this._requestRssiThread.Start();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sets the path and filename to the controller to save the response Report.
        /// </summary>
        public void SetPathAttribute(Constants.OUTPUT_FORMAT outputFormat, string path, string filename)
        {
            // A slash is appended only when no filename is given, because the path then acts as a
            // name prefix for the generator: "data" becomes "data/" and the CSV is written as
            // "data/" plus a timestamp and ".csv". With a filename, Path.Combine adds the
            // separator itself.
            if (string.IsNullOrEmpty(filename))
            {
                if (!path.EndsWith("/"))
                    path += "/";
            }
            this._path = path;
            this._filename = filename;
            this._outputFormat = outputFormat;
        }

        /// <summary>
        /// Save output in file system: KML,GPX or CSV based on selecion.
        /// </summary>
        /// <returns>Path of file</returns>
        public string SaveOutput()
        {
            string file = null;
            try
            {
                // With no points nothing is written and null is returned.
                if (this._collectedPoints != null && this._collectedPoints.Count > 0)
                {
                    // Points with latitude or longitude exactly 0 count as having no position, as
                    // do indoor samples recorded on LRRP timeout. If every point lacks one, KML
                    // and GPX return null and only CSV is still written.
                    int count = this._collectedPoints.Count(n => n.Latitude == 0 || n.Longitude == 0);
                    if (count == this._collectedPoints.Count)
                    {
                        if (this._outputFormat != Constants.OUTPUT_FORMAT.CSV)
                            return null;
                    }
                    switch (this._outputFormat)
                    {
                        case Constants.OUTPUT_FORMAT.KML:
                            file = KMLController.Instance.GenerateKML(Path.Combine(this._path, this._filename), this._collectedPoints);
                            break;
                        case Constants.OUTPUT_FORMAT.GPX:
                            file = GPXController.Instance.GenerateGPX(Path.Combine(this._path, this._filename), this._collectedPoints);
                            break;
                        case Constants.OUTPUT_FORMAT.CSV:
                            file = CSVController.Instance.GenerateCSV(Path.Combine(this._path, this._filename), this._collectedPoints);
                            break;
                        default:
                            throw new Exception("Format not specified.");
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return file;
        }

        /// <summary>
        /// Destroy the thread associated at get RSSI
        /// </summary>
        private void DestroyThreadRssi()
        {
            try
            {
                // The worker may still be sleeping in the key cycle or sending; aborting it and
                // cancelling the request keeps a late reading from being averaged.
                if (this._requestRssiThread != null && this._requestRssiThread.IsAlive)
                {
                    this._requestRssiThread.Abort();
                }
                this._requestRssiThread = null;
                if (this._rssiRequest != null)
                {
                    this._rssiRequest.Cancel();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Event Timeout controller for xcmp commands.
        /// </summary>        
        private void XCMPtimeout_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Reached when no averaged RSSI came within 5 s; the handler removes itself and stops
            // the timer so it fires once per request.
            this._timeout.Elapsed -= XCMPtimeout_Elapsed;
            this._timeout.Stop();
            // The sample is given up, so a late reply records nothing.
            this._waitForResponse = false;
            DestroyThreadRssi();
            if (OnError != null)
            {
                OnError.Invoke(Constants.XNL_XCMP_RESPONSE_TIME_EXCEEDED);
            }
        }

        /// <summary>
        /// Event Timeout controller for lrrp commands.
        /// </summary>
        private void LRRPtimeout_Elapsed(object sender, ElapsedEventArgs e)
        {
            this._timeout.Elapsed -= LRRPtimeout_Elapsed;
            this._timeout.Stop();
            DestroyThreadRssi();

            // The flag guards against a response that arrives after the timeout has already
            // handled this sample; the lock keeps the two from both taking it.
            lock (this._collectedPoints)
            {
                if (this._waitForResponse)
                {
                    this._waitForResponse = false;
                    if (Options.Instance.IndoorSurvey)
                    {
                        // If the site survey is for Indoor sites, then don't get coordinates from LRRP,
                        // So, set an empty point and add it to collected points list.
                        this._sample.Timestamp = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
                        this._collectedPoints.Add(this._sample);

                        if (OnRssiResult != null)
                        {
                            OnRssiResult.Invoke(this._sample, this._sample.Type);
                        }
                    }
                    else
                    {
                        // Outdoors, a missing position abandons the sample and reports a timeout.
                        if (OnError != null)
                        {
                            OnError.Invoke(Constants.XNL_XCMP_RESPONSE_TIME_EXCEEDED);
                        }
                    }
                }
            }
        }

        private void HandlerSendStatusResponse(XnlMessage message, SendStatus status)
        {
            if (status == Garlevik.Xnl.SendStatus.Failed)
            {
                // The request is given up as on a timeout, whose error would otherwise follow.
                this._timeout.Elapsed -= XCMPtimeout_Elapsed;
                this._timeout.Stop();
                this._waitForResponse = false;
                // Cancelling detaches the request so any remaining readings never complete it.
                this._rssiRequest.Cancel();
                if (OnError != null)
                {
                    OnError.Invoke(Constants.XNL_XCMP_RESPONSE_TIME_EXCEEDED);
                }
            }
        }

        /// <summary>
        /// Event listener for OnRSSI Response
        /// </summary>
        private void HandlerOnRSSI(SampleMark sample, object state)
        {
            try
            {
                // Timeout xcmp
                this._timeout.Elapsed -= XCMPtimeout_Elapsed;
                this._timeout.Stop();

                // The state must be a SampleType; anything else, or any exception below, is
                // reported as XNL_XCMP_NO_REPLY_ERROR (-196).
                if (state is SampleType)
                {
                    this._sample = sample;
                    this._sample.Type = (SampleType)state;
                }
                else
                {
                    throw new Exception("Invalid State");
                }
                // The same timer is rearmed for the LRRP stage with a 3 s interval and
                // LRRPtimeout_Elapsed attached.
                this._timeout.Start();
                this._timeout.Elapsed += LRRPtimeout_Elapsed;
                this._timeout.Interval = 3000;
                // The sample travels as LRRP state, and the reply comes back to OnLrrpResponse.
                LrrpController.Instance.SendImmediateRequest(OnLrrpResponse, this._sample);
            }
            catch (Exception)
            {
                if (OnError != null)
                {
                    OnError.Invoke(Constants.XNL_XCMP_NO_REPLY_ERROR);
                }
            }
        }

        /// <summary>
        /// Callback to response Report.
        /// </summary>
        /// <param name="report">LRRP Report</param>
        /// <param name="state">State of survey (Site or RSSI)</param>
        private void OnLrrpResponse(LrrpReport report, object state)
        {
            try
            {
                // The LRRP timer is stopped first so the timeout does not fire while the report is
                // processed.
                this._timeout.Elapsed -= LRRPtimeout_Elapsed;
                this._timeout.Stop();

                lock (this._collectedPoints)
                {
                    // The lock and the flag are shared with LRRPtimeout_Elapsed, so only one of
                    // the two records the sample; reports arriving after a disconnect or after the
                    // timeout are ignored.
                    if (this._xcmpConnection.IsXCMPConnected() && this._waitForResponse)
                    {
                        this._waitForResponse = false;
                        LrrpImmediateReport lrrp = (LrrpImmediateReport)report;
                        double altitude = lrrp.Altitude;
                        // Altitude is stored in feet for the English system, matching the unit the
                        // CSV header shows.
                        if (Options.Instance.MeasurementSystem == MEASUREMENT_SYSTEM.ENGLISH)
                        {
                            altitude = Util.MeterToFeet(lrrp.Altitude);
                        }
                        this._sample.Altitude = altitude;
                        this._sample.Timestamp = Options.Instance.TimestampFrom == TIMESTAMP_FROM.COMPUTER ? DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") : lrrp.InfoTime.ToString("MM/dd/yyyy HH:mm:ss");
                        // A sample with the same timestamp text as the last recorded point is
                        // dropped without an event: with computer timestamps, of two samples
                        // finished within the same second only the first is kept.
                        if (this._collectedPoints.Count > 0 && this._collectedPoints[this._collectedPoints.Count - 1].Timestamp.Equals(this._sample.Timestamp))
                            return;
                        this._sample.Latitude = lrrp.Latitude;
                        this._sample.Longitude = lrrp.Longitude;
                        this._sample.LevelOfConfidence = lrrp.LevelOfConfidence;
                        this._collectedPoints.Add(this._sample);

                        if (OnRssiResult != null)
                        {
                            OnRssiResult.Invoke(this._sample, state);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Failures, such as a report that is not an LrrpImmediateReport, go to OnLrrpError
                // as LRRP_UNKNOWN_ERROR (-400), which reports them only while a sample is pending.
                OnLrrpError(Constants.LRRP_UNKNOWN_ERROR);
            }
        }

        /// <summary>
        /// Handle errors received whether specific faults of XCMP.
        /// </summary>
        private void HandlerOnXCMPError(XcmpError error)
        {
            // Unlike OnLrrpError, XCMP errors are reported whether or not a sample is pending.
            this._timeout.Elapsed -= XCMPtimeout_Elapsed;
            this._timeout.Elapsed -= LRRPtimeout_Elapsed;
            this._timeout.Stop();
            if (OnError != null)
            {
                OnError.Invoke((int)error);
            }
        }

        /// <summary>
        /// Evento que se dispara cuando se ha logrado conectar con XNL.
        /// </summary>
        private void HandlerOnConnect()
        {
            try
            {
                try
                {
                    // After XCMP connects, LRRP is connected to the same radio address with
                    // OnLrrpError as its error handler; OnRadioConnect is raised only when both
                    // succeed.
                    LrrpController.Instance.Connect(Options.Instance.RadioIp, OnLrrpError);
                }
                catch (Exception)
                {
                    HandlerOnXCMPError((XcmpError)Constants.XNL_XCMP_CONNECTION_ERROR);
                    return;
                }
                if (OnRadioConnect != null)
                {
                    OnRadioConnect.Invoke();
                }
            }
            catch (Exception)
            {
                HandlerOnXCMPError((XcmpError)Constants.XNL_XCMP_UNKNOWN_ERROR);
            }
        }
    }
}
