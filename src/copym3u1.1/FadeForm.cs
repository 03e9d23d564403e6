/*
 * Base form that raises its opacity from 0 to 1 after loading and lowers it to 0 before really
 * closing, driven by one 20 ms timer whose tick adds FadeStep to Opacity.
 */
namespace CopyM3U {
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// A form that fades in when it is shown and fades out when it closes.
    /// </summary>
    public class FadeForm : Form {
        private System.Windows.Forms.Timer FadeTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Positive to fade in, negative to fade out; the tick reads the sign to decide whether
        /// reaching a bound closes the form.
        /// </summary>
        private double FadeStep;
        private bool FadedOut = false;

        public FadeForm() {
            FadeTimer.Interval = 20;
            FadeTimer.Tick += new EventHandler(FadeTimer_Tick);
        }

        protected override void OnLoad(EventArgs e) {
            Opacity = 0;
            FadeStep = 0.1;
            FadeTimer.Start();
            base.OnLoad(e);
        }

        protected override void OnClosing(CancelEventArgs e) {
            base.OnClosing(e);
            // Base runs first so other Closing handlers may cancel; the first close is cancelled
            // and starts the fade-out, and the close the tick issues later goes through because
            // FadedOut is then set.
            if (!e.Cancel && !FadedOut) {
                //Close again when faded out
                e.Cancel = true;
                FadeStep = -0.1;
                FadeTimer.Start();
            }
        }

        private void FadeTimer_Tick(object sender, EventArgs e) {
            double value = Opacity + FadeStep;
            // With steps of 0.1 every 20 ms, a full fade takes about ten ticks, roughly 200 ms.
            if (value >= 1 || value <= 0) {
                FadeTimer.Stop();
                if (FadeStep < 0) {
                    FadedOut = true;
                    Close();
                    return;
                }
                value = 1;
            }
            Opacity = value;
        }

        protected override void Dispose(bool disposing) {
            if (disposing) FadeTimer.Dispose();
            base.Dispose(disposing);
        }
    }
}
