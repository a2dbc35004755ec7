using System;

namespace L2DotNetLauncher.Patcher
{
    /// <summary>
    /// Hands the patcher's status messages to whoever listens.
    /// </summary>
    public class StatusMessageOutput
    {
        private static readonly StatusMessageOutput instance = new StatusMessageOutput();

        public static StatusMessageOutput Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Raised for every message, on the thread that output it
        /// </summary>
        public event EventHandler<StatusMessageEventArgs> StatusMessage;

        public void OutputStatusMessage(string theMsg)
        {
            EventHandler<StatusMessageEventArgs> handler = StatusMessage;
            if (handler != null)
            {
                handler(this, new StatusMessageEventArgs(theMsg));
            }
        }
    }
}
