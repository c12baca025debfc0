/*
 * Runs a survey session from the UI. Start checks the output folder, format and options, then asks
 * XcmpController to connect; the controller's connect event enables the Site and RSSI buttons.
 * Each sample request comes from a click, from F5 to F8 relayed by MainWindow, or from the
 * one-second timer in automatic mode, and it disables both sample buttons until OnRssiResult adds
 * a history row. _waitForResponse decides which results are shown. Controller and timer callbacks
 * can arrive off the UI thread, so those handlers re-post themselves with BeginInvoke. Stopping
 * (button, error or window close) disposes the timer, restores the buttons, disconnects and saves
 * the collected marks.
 */
using AcquisitionWinForms;
using SiteSurvey.Controller;
using SiteSurvey.Model;
using SiteSurvey.Properties;
using System;
using System.Linq;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Threading;

namespace SiteSurvey.View
{
    public partial class MainControl : UserControl
    {
        /// <summary>
        /// Raised by UpdateStatus with text for the host's status display; nothing happens when no
        /// handler is attached.
        /// </summary>
        public delegate void StatusUpdate(string msg);
        public event StatusUpdate OnStatusUpdated;

        /// <summary>
        /// Raised with true when Start begins connecting and with false each time
        /// RestoreButtonsToDefaults runs.
        /// </summary>
        public delegate void SurveyProcessStarted(bool started);
        public event SurveyProcessStarted OnSurveyProcessStarted;

        /// <summary>
        /// controls timer who sends request after OPTIONS.SAMPLE_TIME seconds
        /// </summary>
        private System.Threading.Timer _sampleRSSITimer;

        /// <summary>
        /// Control countdown time to execute samples
        /// </summary>
        private int _sampleRSSITimerCount;

        /// <summary>
        /// Set when a sample request is sent and cleared when its result is shown or the survey
        /// stops; OnRssiResult ignores every result that arrives while it is false.
        /// </summary>
        private bool _waitForResponse;

        public MainControl()
        {
            InitializeComponent();

            // Keys F5 to F8 reach this control only through this static MainWindow event, not
            // through its own key handling.
            MainWindow.SimulateClickEvent += new MainWindow.SimulateButtonClick(MainWindow_SimulateClickEvent);

            XcmpController.Instance.OnRadioConnect += new XcmpController.XcmpConnectionDelegate(HandlerOnRadioConnect);
            XcmpController.Instance.OnError += new XcmpController.XcmpErrorDelegate(OnXCMPError);
            XcmpController.Instance.OnRssiResult += new XcmpController.XcmpRssiDelegate(OnRssiResult);

            MainWindow.OnClosing += new MainWindow.ExitClick(MainWindow_OnClosing);

            // Widths are set once, here, as fractions of the list's width at construction. For a
            // width of 770 the # column gets (int)(770 * 0.04) = 30 and Time gets (int)161.7 =
            // 161; the fractions add up to 0.97, so about 3% of the width stays unassigned.
            int listviewWidth = lvHistory.Size.Width;

            lvHistory.Columns[0].Width = (int)(listviewWidth * 0.04); //#
            lvHistory.Columns[1].Width = (int)(listviewWidth * 0.21); //Time
            lvHistory.Columns[2].Width = (int)(listviewWidth * 0.09); //Type
            lvHistory.Columns[3].Width = (int)(listviewWidth * 0.14); //Latitude
            lvHistory.Columns[4].Width = (int)(listviewWidth * 0.14); //Longitude
            lvHistory.Columns[5].Width = (int)(listviewWidth * 0.1); //Altitude
            lvHistory.Columns[6].Width = (int)(listviewWidth * 0.15); //LevelOfConfidence
            lvHistory.Columns[7].Width = (int)(listviewWidth * 0.1); //RssiSignal
        }

        /// <summary>
        /// A disabled Start button means a survey is connecting or running, and only then is exit
        /// confirmed. No cancels the close. Yes stops the survey, which also saves the collected
        /// marks before the window goes.
        /// </summary>
        void MainWindow_OnClosing(object sender, FormClosingEventArgs e)
        {
            if (!btnStart.Enabled)
            {
                DialogResult result = MessageBox.Show(this, Resources.MESSAGE_EXIT_CONFIRMATION, Resources.APPLICATION_NAME, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                
                if (result == DialogResult.No)
                {
                    e.Cancel = true;
                }
                else
                {
                    RequestStop();
                }
            }
        }

        /// <summary>
        /// Sets the altitude header unit from Options, with "ft" for any non-metric system. Because
        /// RestoreButtonsToDefaults runs here, calling this also raises
        /// OnSurveyProcessStarted(false) and disables the sample buttons. Without Options it falls
        /// back to metres and the default sample time label.
        /// </summary>
        public void Repaint()
        {
            if (Options.Instance != null)
            {
                if (Options.Instance.MeasurementSystem != MEASUREMENT_SYSTEM.METRIC)
                {
                    lvHistory.Columns[5].Text = string.Format(Resources.ALTITUDE_FORMAT, "ft");
                }
                else
                {
                    lvHistory.Columns[5].Text = string.Format(Resources.ALTITUDE_FORMAT, "m");
                }
                RestoreButtonsToDefaults();
            }
            else
            {
                lvHistory.Columns[5].Text = string.Format(Resources.ALTITUDE_FORMAT, "m");
                btnRssi.Text = string.Concat(Resources.FIELD_BUTTON_RSSI_LABEL, Environment.NewLine, Options.DEFAULT_VALUE_SAMPLE_TIME, " sec");
            }
        }

        /// <summary>
        /// The keys match the buttons' Tag values. PerformClick raises Click only when the button
        /// can be selected, so a key for a disabled button does nothing.
        /// </summary>
        private void MainWindow_SimulateClickEvent(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                btnStart.Focus();
                btnStart.PerformClick();
            }
            else if (e.KeyCode == Keys.F6)
            {
                btnSite.Focus();
                btnSite.PerformClick();
            }
            else if (e.KeyCode == Keys.F7)
            {
                btnRssi.Focus();
                btnRssi.PerformClick();
            }
            else if (e.KeyCode == Keys.F8)
            {
                btnStop.Focus();
                btnStop.PerformClick();
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // tbFolderName is read-only, so this dialog is the only way to set the output folder.
            DialogResult result = folderBrowserDialog.ShowDialog(this);

            if (result == DialogResult.OK)
            {
                tbFolderName.Text = folderBrowserDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Returns to the idle state, where only Start is enabled. Callers include RequestStop
        /// running from timer and controller callbacks, so the work is posted to the UI thread
        /// first.
        /// </summary>
        private void RestoreButtonsToDefaults()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke((Action)(() =>
                {
                    RestoreButtonsToDefaults();
                }));

                return;
            }

            btnStart.Enabled = true;
            btnSite.Enabled = false;
            btnRssi.Enabled = false;
            btnStop.Enabled = false;
            ProcessStarted(false);

            // In automatic mode the label shows the full countdown period, for example the RSSI
            // label, a new line, then "10 sec" when SampleTime is 10.
            if (Options.Instance != null && Options.Instance.IsAutomaticSample)
            {
                btnRssi.Text = string.Concat(Resources.FIELD_BUTTON_RSSI_LABEL, Environment.NewLine, Options.Instance.SampleTime, " sec");
            }
            else {
                btnRssi.Text = Resources.FIELD_BUTTON_RSSI_LABEL;
            }
        }
        
        /// <summary>
        /// Called once a second by the threading timer on a pool thread, then re-posted to the UI
        /// thread. With SampleTime 3 the first tick (due time 0) shows 2, the next shows 1, and the
        /// third reaches 0, reloads 3, sends an RSSI sample and shows 3.
        /// </summary>
        private void UpdateRSSIButton()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke((Action)(() => { UpdateRSSIButton(); }));
                return;
            }

            if (--_sampleRSSITimerCount == 0)
            {
                _sampleRSSITimerCount = Options.Instance.SampleTime;
                btnRssi.Focus();
                SendRssiStatusRequest(SampleType.RSSI);
            }

            btnRssi.Text = string.Concat(Resources.FIELD_BUTTON_RSSI_LABEL, Environment.NewLine, _sampleRSSITimerCount, " sec");
        }
 
        /// <summary>
        /// Check if all fields filled properly
        /// </summary>
        /// <returns></returns>
        private bool ValidadeFields()
        {
            // Old error marks are cleared first, so a field that is now valid loses its icon. Both
            // checks always run, so both fields can be flagged in one pass; the file name is not
            // checked here.
            errorProvider.SetError(tbFolderName,string.Empty);
            errorProvider.SetError(cbOutputFormat,string.Empty);

            bool okResult = true;
           
            if (string.IsNullOrEmpty(tbFolderName.Text.Trim()))
            {
                errorProvider.SetError(tbFolderName, string.Format(Resources.ERROR_MSG_FIELD_REQUIRED, Resources.FIELD_FOLDERNAME));
                
                okResult = false;
            }
            
            // An index of -1 means no item is selected. The KeyPress handler blocks typing, so
            // typed text can't pass for a selection.
            if (cbOutputFormat.SelectedIndex == -1)
            {
                errorProvider.SetError(cbOutputFormat, string.Format(Resources.ERROR_MSG_FIELD_REQUIRED, Resources.FIELD_FILE_FORMAT));
                
                okResult = false;
            }

            return okResult;
        }

        /// <summary>
        /// Validates the fields and connects to the radio (by the UI).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStart_Click(object sender, EventArgs e)
        {
            if (ValidadeFields())
            {
                try 
                {
                    // Options.Instance.Validate signals bad settings with InvalidObjectException,
                    // which is caught by the outer handler.
                    if (Options.Instance == null)
                    {
                        MessageBox.Show(this, Resources.ERROR_OPTIONS_NULL, Resources.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);

                        return;
                    }

                    Options.Instance.Validate();

                    // The history is cleared only after every check has passed, so a failed Start
                    // keeps the previous rows.
                    lvHistory.Items.Clear();

                    UpdateStatus(Resources.MESSAGE_TRYING_TO_CONNECT);

                    ProcessStarted(true);

                    try
                    {
                        // Disabling Start before Connect marks the survey as running, which the
                        // close handler relies on. A successful connection is reported later
                        // through OnRadioConnect, which reaches HandlerOnRadioConnect.
                        btnStart.Enabled = false;
                        XcmpController.Instance.Connect();
                    }
                    catch (Exception)
                    {
                        // RequestStop re-enables Start and disconnects, so the user can try again.
                        RequestStop();
                        
                        ShowMessageError(Constants.XNL_XCMP_CONNECTION_ERROR);
                    }
               }
               catch(InvalidObjectException ex)
               {
                    // Stopping here raises OnSurveyProcessStarted(false), undoing the earlier
                    // ProcessStarted(true).
                    RequestStop();
                    MessageBox.Show(this, ex.Message, Resources.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
               }
            }
        }

        private void UpdateStatus(String msg)
        {
            if (OnStatusUpdated != null)
            {
                OnStatusUpdated(msg);
            }
        }

        /// <summary>
        /// Any failure while updating the controls closes the connection and saves data through
        /// RequestConnectionsStop, then shows the generic error.
        /// </summary>
        private void HandlerOnRadioConnect()
        {
            try
            {
                UpdateControlOnConnect();
            }
            catch (Exception)
            {
                RequestConnectionsStop();
                ShowMessageError(Constants.XNL_XCMP_UNKNOWN_ERROR);
            }
        }

        /// <summary>
        /// Enables both sample buttons and Stop. Only in automatic mode does it start the countdown
        /// timer.
        /// </summary>
        private void UpdateControlOnConnect()
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke((Action)(() => { UpdateControlOnConnect(); }));
                    return;
                }

                UpdateStatus(Resources.MESSAGE_CONNECT_SUCCESS);

                btnStart.Enabled = false;
                btnSite.Enabled = true;
                btnRssi.Enabled = true;
                btnStop.Enabled = true;

                if (Options.Instance.IsAutomaticSample)
                    StartSampleTimerExpirer();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Resources.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// If there was an error od request, reenable buttons to try send try a new request.
        /// </summary>
        /// <param name="error"></param>
        private void OnXCMPError(int error)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke((Action)(() => { OnXCMPError(error); }));
                    return;
                }

                // A response timeout only re-enables the sample buttons so the user can retry the
                // request. Every other error code stops the survey and shows its message.
                if (error != Constants.XNL_XCMP_RESPONSE_TIME_EXCEEDED)
                {
                    RequestStop();

                    ShowMessageError(error);
                }
                else 
                {
                    btnSite.Enabled = true;
                    btnRssi.Enabled = true;
                }
            }
            catch (Exception)
            {
                // A failure while stopping or showing the error falls back to the generic
                // unknown-error message.
                RequestStop();
                ShowMessageError(Constants.XNL_XCMP_UNKNOWN_ERROR);
            }
            
        }

        /// <summary>
        /// Close XCMP and LRRP connection.
        /// </summary>
        private void RequestConnectionsStop()
        {
            // Buttons are restored before disconnecting, so the UI is idle even if a later step
            // throws. Collected marks are saved only when at least one exists.
            try
            {
                RestoreButtonsToDefaults();

                XcmpController.Instance.Disconnect();
                
                if (XcmpController.Instance.CollectedMarks != null && XcmpController.Instance.CollectedMarks.Count > 0)
                {
                    // A mark with latitude or longitude exactly 0 counts as having no GPS
                    // position.
                    int discardedMarks = XcmpController.Instance.CollectedMarks.Count(n => n.Latitude == 0 || n.Longitude == 0);

                    // When every mark lacks a position and the format is not CSV, the user is
                    // offered a switch to CSV; declining shows a message and returns without
                    // saving.
                    if (XcmpController.Instance.CollectedMarks.Count == discardedMarks && cbOutputFormat.SelectedIndex != (int)Constants.OUTPUT_FORMAT.CSV)
                    {
                        DialogResult result = MessageBox.Show(this, Resources.MESSAGE_INFO_QUESTION_SAVE_FILE, Resources.APPLICATION_NAME, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                       
                        if (result == DialogResult.Yes)
                        {
                            cbOutputFormat.SelectedIndex = (int)Constants.OUTPUT_FORMAT.CSV;
                        }
                        else
                        {
                            MessageBox.Show(this, Resources.MESSAGE_INFO_NO_FILE_SAVED_NO_GPS, Resources.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                    }

                    string fileName = SaveOutput();

                    // The condition reduces to: CSV, or not an indoor survey, or no marks without
                    // a position. In those cases only the saved-file message appears. An indoor
                    // KML survey with 5 marks, 2 of them at zero coordinates, reaches the else
                    // branch and reports 2 discarded samples.
                    if (cbOutputFormat.SelectedIndex == (int)Constants.OUTPUT_FORMAT.CSV || 
                        (cbOutputFormat.SelectedIndex != (int)Constants.OUTPUT_FORMAT.CSV && !Options.Instance.IndoorSurvey) ||
                        (cbOutputFormat.SelectedIndex != (int)Constants.OUTPUT_FORMAT.CSV && Options.Instance.IndoorSurvey && discardedMarks == 0))
                    {
                            // A null or empty name means SaveOutput failed and has already shown
                            // its own error.
                            if (!string.IsNullOrEmpty(fileName))
                            {
                                MessageBox.Show(this, string.Format(Resources.MESSAGE_INFO_FILE_SAVED, fileName), Resources.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                    }
                    else if (!string.IsNullOrEmpty(fileName))
                    {
                        if (discardedMarks > 1)
                        {
                            MessageBox.Show(this, string.Format(Resources.MESSAGE_INFO_SAMPLES_DISCARDED, fileName, discardedMarks), Resources.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else if (discardedMarks == 1)
                        {
                            MessageBox.Show(this, string.Format(Resources.MESSAGE_INFO_SAMPLE_DISCARDED, fileName), Resources.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
            }
            catch (IOException )
            {
                MessageBox.Show(this, Resources.ERROR_UNABLE_TO_CREATE_FILE_HISTORY, Resources.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Resources.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The combo box index is cast straight to OUTPUT_FORMAT, so the item order (KML, GPX, CSV)
        /// must match that enum's values. Errors are shown here and null is returned instead of an
        /// exception being thrown. Marks are cleared only after a successful save.
        /// </summary>
        private string SaveOutput()
        {
            string fileName = null;

            try
            {
                XcmpController.Instance.SetPathAttribute((Constants.OUTPUT_FORMAT)cbOutputFormat.SelectedIndex, tbFolderName.Text, tbFileName.Text);

                fileName = XcmpController.Instance.SaveOutput();

                XcmpController.Instance.CollectedMarks.Clear();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Resources.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            
            return fileName;
        }

        private void ProcessStarted(bool started)
        {
            if (OnSurveyProcessStarted != null)
            {
                OnSurveyProcessStarted(started);
            }
        }
        
        /// <summary>
        /// Turns the controller's numeric error code into text through Util, shows it in a dialog
        /// and sends the same text as status.
        /// </summary>
        private void ShowMessageError(int error)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke((Action)(() => { ShowMessageError(error); }));
                return;
            }

            MessageBox.Show(this, Util.MessgeError(error), Resources.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
            
            UpdateStatus(Util.MessgeError(error));
        }

        private void StartSampleTimerExpirer()
        {
            _sampleRSSITimerCount = Options.Instance.SampleTime;
            // The timer first fires at once (due time 0), then every 1000 ms on a pool thread.
            // RequestStop disposes it, and each automatic start creates a new one.
            _sampleRSSITimer = new System.Threading.Timer((e) => { UpdateRSSIButton(); }, null, 0, 1000);
        }

        /// <summary>
        /// Simulate the clients request to an RSSI status (by the UI).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRssi_Click(object sender, EventArgs e)
        {
            SendRssiStatusRequest(SampleType.RSSI);
        }

        /// <summary>
        /// Simulate the clients request to a Site status (by the UI).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSite_Click(object sender, EventArgs e)
        {
            SendRssiStatusRequest(SampleType.Site);
        }

        /// <summary>
        /// Sends an Rssi status request to the target radio.
        /// </summary>
        /// <param name="sampleType"></param>
        private void SendRssiStatusRequest(SampleType sampleType)
        {
            try
            {
                if (Options.Instance.IsAutomaticSample)
                {
                    _sampleRSSITimerCount = Options.Instance.SampleTime;
                }

                if (this.InvokeRequired)
                {
                    this.BeginInvoke((Action)(() => { SendRssiStatusRequest(sampleType); }));
                    return;
                }

                // Both sample buttons stay disabled until OnRssiResult adds a row or a response
                // timeout in OnXCMPError re-enables them.
                btnSite.Enabled = false;
                btnRssi.Enabled = false;

                _waitForResponse = true;

                XcmpController.Instance.RequestRSSIStatus(sampleType, Options.Instance.ConnectPlus);
            }
            catch (Exception )
            {
                RequestStop();
                MessageBox.Show(this, Resources.LRRP_SEND_IMMEDIATE_REQUEST_ERROR, Resources.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Put the results on the list box.
        /// </summary>
        private void OnRssiResult(SampleMark sample, object state)
        {
            try
            {
                if (_waitForResponse)
                {
                    if (this.InvokeRequired)
                    {
                        this.BeginInvoke((Action)(() => { OnRssiResult(sample, state); }));
                        return;
                    }

                    _waitForResponse = false;
                    string latitude = string.Empty;
                    string longitude = string.Empty;
                    string altitude = string.Empty;
                    string levelOfConfidence = string.Empty;

                    // A new row is added only when the list is empty or the last row's timestamp
                    // differs from the sample's, to skip a repeated reply.
                    if (lvHistory.Items == null || lvHistory.Items.Count <= 0 ||
                        !lvHistory.Items[lvHistory.Items.Count - 1].SubItems[1].Text.Equals(sample.Timestamp))
                    {
                        // With no position fix the coordinate, altitude and confidence cells stay
                        // empty, but the row still records the type and RSSI.
                        if (sample.Latitude != 0 && sample.Longitude != 0)
                        {
                            latitude = Util.DegreeToDegreeMinSec(sample.Latitude, true, Options.Instance.LatLonFormat == COORDINATE_FORMAT.SIGNAL);
                            longitude = Util.DegreeToDegreeMinSec(sample.Longitude, false, Options.Instance.LatLonFormat == COORDINATE_FORMAT.SIGNAL);
                            // Formats with up to three decimals and no trailing zeros, so 12.34567
                            // becomes "12.346" and 12.5 stays "12.5".
                            altitude = string.Format("{0:0.###}", sample.Altitude);
                            levelOfConfidence = sample.LevelOfConfidence.ToString();
                        }

                        var newLine = new ListViewItem(new string[] {
                                                            (lvHistory.Items.Count + 1).ToString(),
                                                            sample.Timestamp,
                                                            sample.Type.ToString(),
                                                            latitude,
                                                            longitude,
                                                            altitude,
                                                            levelOfConfidence,
                                                            string.Format("{0:0.###}", sample.Rssi)
                                                            });

                        // Rows alternate by their new number: row 1 is White, row 2 WhiteSmoke,
                        // row 3 White.
                        newLine.BackColor = ((lvHistory.Items.Count + 1) % 2 == 0) ? Color.WhiteSmoke : Color.White;

                        lvHistory.Items.Add(newLine);
                        lvHistory.EnsureVisible(lvHistory.Items.Count - 1);

                        btnRssi.Enabled = true;
                        btnSite.Enabled = true;
                        
                        // Focus moves to the button for the other sample type.
                        if(sample.Type == SampleType.RSSI)
                        {
                            btnSite.Focus();
                        }
                        else 
                        {
                            btnRssi.Focus();
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure while showing a result stops the survey, which also saves the
                // collected marks.
                RequestStop();
            }
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            try
            {
                // RequestStop rethrows anything it catches; here the exception is swallowed, and
                // then the initial status text is not shown.
                RequestStop();
                UpdateStatus(Resources.MESSAGE_INITIAL_STATUS);
            }
            catch (Exception)
            {
            }
        }

        private void RequestStop()
        {
            try
            {
                // Cleared first, so a result that arrives during shutdown is ignored. Disposing
                // the timer ends automatic sampling before the connection closes.
                _waitForResponse = false;

                if (_sampleRSSITimer != null)
                {
                    _sampleRSSITimer.Dispose();
                }

                RequestConnectionsStop();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Forces the user to type only valid characters
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbFileName_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Blocks typed characters that Windows does not allow in file names; every other key
            // is left to the text box.
            switch (e.KeyChar)
            {
                case '*':
                case '/':
                case ':':
                case '<':
                case '>':
                case '?':
                case '\\':
                case '|':
                    e.Handled = true;
                    break;
                default:
                    e.Handled = false;
                    break;
            }
        }

        private void cbOutputFormat_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Every typed character except Escape (27) is dropped, Backspace included, so a format
            // can only be picked from the list.
            if (e.KeyChar != (char)27)
            {
                e.Handled = true;
            }
        }

        private void MainControl_Load(object sender, EventArgs e)
        {
            tbFileName.Focus();
        }

        private void cbOutputFormat_Leave(object sender, EventArgs e)
        {
            // If the shown text no longer matches the selected item, it is put back to that item's
            // text.
            if (cbOutputFormat.SelectedItem != null)
            {
                if (!cbOutputFormat.SelectedItem.ToString().Equals(cbOutputFormat.Text))
                {
                    cbOutputFormat.Text = cbOutputFormat.SelectedItem.ToString();
                }
            }
        }

        private void cbOutputFormat_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete produces no character, so KeyPress never sees it; it is blocked here so the
            // text can't be removed.
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
            }
        }
    }
}
