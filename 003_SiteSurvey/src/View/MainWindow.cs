/*
 * Builds the main window around MainControl with a status strip below it, showing MainControl's
 * status messages. Every key press and the form's closing are passed on to static events, so any
 * subscriber gets them.
 */
using System.Drawing;
using System.Windows.Forms;
using SiteSurvey.Model;
using SiteSurvey.Properties;
using SiteSurvey.View;

namespace AcquisitionWinForms
{
    /// <summary>
    /// The program's window: holds MainControl, shows its status messages, and hands F5 to F8
    /// and its own closing on to it through the static events.
    /// </summary>
    public class MainWindow : Form
    {
        public delegate void SimulateButtonClick(object sender, KeyEventArgs e);
        public delegate void ExitClick(object sender, FormClosingEventArgs e);

        public static event SimulateButtonClick SimulateClickEvent;
        /// <summary>
        /// new hides Form's inherited OnClosing member; this static event fires on every
        /// FormClosing of any MainWindow.
        /// </summary>
        public static new event ExitClick OnClosing;

        public MainWindow()
        {
            Options.Load();
            MainControl mainControl = new MainControl { Dock = DockStyle.Fill };
            ToolStripStatusLabel statusLabel = new ToolStripStatusLabel(Resources.MESSAGE_INITIAL_STATUS);
            StatusStrip statusStrip = new StatusStrip();
            statusStrip.Items.Add(statusLabel);
            mainControl.OnStatusUpdated += msg => statusLabel.Text = msg;
            // The window is sized to MainControl's own size plus the strip's height, before
            // docking changes either.
            ClientSize = new Size(mainControl.Width, mainControl.Height + statusStrip.Height);
            // MainControl is added first and the strip last, so the strip, docked to the bottom by
            // default, is laid out first and MainControl fills only the space above it.
            Controls.Add(mainControl);
            Controls.Add(statusStrip);
            Text = Resources.APPLICATION_NAME;
            // With KeyPreview, the form sees key presses before the focused child control, so keys
            // typed inside MainControl still reach the handler below.
            KeyPreview = true;
            // Every key is passed on, so any filtering is up to the subscribers.
            KeyDown += (sender, e) => SimulateClickEvent?.Invoke(sender, e);
            FormClosing += (sender, e) => OnClosing?.Invoke(sender, e);
            mainControl.Repaint();
        }
    }
}
