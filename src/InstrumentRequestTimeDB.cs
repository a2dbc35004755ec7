/*
 * Throttles requests per instrument key. A caller asks whether a request is needed, and after
 * sending one records the time, which suppresses further requests for that key for 60 seconds.
 */
using System;
using System.Collections.Generic;

namespace L2DotNetLauncher
{
    class InstrumentRequestTimeDB
    {
        private readonly int MIN_SECS_BETWEEN_REQUESTS = 60;
        private Dictionary<string, DateTime> symbolToRequestTimeMap =
            new Dictionary<string, DateTime>();

        public bool IsRequestRequiredForInstrument(string instrument)
        {
            bool isRequestRequired = true;
            DateTime previousRequestTime;
            if (symbolToRequestTimeMap.TryGetValue(instrument, out previousRequestTime))
            {
                // Compares local clock times. A previous request 60 seconds ago or less suppresses
                // a new one, so 59.9 s gives false and 60.1 s gives true.
                if ((DateTime.Now - previousRequestTime).TotalSeconds <= MIN_SECS_BETWEEN_REQUESTS)
                {
                    isRequestRequired = false;
                }
            }
            return isRequestRequired;
        }

        public void UpdateRequestTimeForInstrument(string instrument)
        {
            // The old entry is removed before Add, since Add throws on an existing key.
            if (symbolToRequestTimeMap.ContainsKey(instrument))
            {
                symbolToRequestTimeMap.Remove(instrument);
            }
            symbolToRequestTimeMap.Add(instrument, DateTime.Now);
        }
    }
}
