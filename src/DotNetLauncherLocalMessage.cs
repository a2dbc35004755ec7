/*
 * Holds one message body with a family label and an optional sub-family label. The constructor
 * routes all three through the protected setters, so a null or empty body or family throws during
 * construction. The sub-family is stored exactly as given, null included.
 */
using System;

namespace L2DotNetLauncher
{
// ReSharper disable once InconsistentNaming
    public class DotNetLauncherLocalMessage
    {
        /// <summary>
        /// Unlike the other two fields it has no initializer and its setter has no check, so it
        /// stays null when the constructor is given null.
        /// </summary>
        private string m_messageSubFamily;
        private string m_messageBody = "";
        private string m_messageFamily = "";

        public DotNetLauncherLocalMessage(string message, string family, string subFamily)
        {
            MessageBody = message;
            Family = family;
            SubFamily = subFamily;
        }

        public string MessageBody
        {
            get
            {
                return m_messageBody;
            }
            protected set
            {
                if (value == null) throw new ArgumentNullException("MessageBody Can't Be Null.");
                // Null is rejected first with ArgumentNullException; only a non-null zero-length
                // string reaches this ArgumentOutOfRangeException.
                if (value.Length == 0) throw new ArgumentOutOfRangeException("MessageBody Can't Be Empty.");
                m_messageBody = value;
            }
        }

        public string Family
        {
            get
            {
                return m_messageFamily;
            }
            protected set
            {
                if (value == null) throw new ArgumentNullException("Family Can't Be Null.");
                if (value.Length == 0) throw new ArgumentOutOfRangeException("Family Can't Be Empty.");
                m_messageFamily = value;
            }
        }

        public string SubFamily
        {
            get
            {
                return m_messageSubFamily;
            }
            protected set
            {
                m_messageSubFamily = value;
            }
        }


    }
}
