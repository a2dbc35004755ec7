/*
 * Carries one status message string to subscribers through the read-only Value property.
 */
using System;

namespace L2DotNetLauncher.Patcher
{
    public class StatusMessageEventArgs : EventArgs
    {
        public StatusMessageEventArgs (string msg) {
			value = msg;
		}
		private string value = String.Empty;
		public string Value
		{
			get { return value; }
		}
    }
}
