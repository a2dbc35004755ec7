// Stand-in for the trading server's instrument-definition download, which cannot be had: the
// exchange list and each exchange's instruments are read from the InstrumentData files shipped
// beside the program, with a fixed pause per line standing for the server's latency.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using CALRIRIX.GeneralFunctionLibrary.Logger;

namespace CALRIRIX.Business
{
    /// <summary>
    /// Pending values count as partial progress toward the 30 points of a finished exchange.
    /// </summary>
    public enum InstrumentDefinitionRequest
    {
        NOT_REQUESTED = 0,
        REQUESTED = 15,
        COMPLETE = 30
    }

    public class ExchangeDefinition
    {
        public string Code { get; set; }

        public string DisplayName { get; set; }
    }

    /// <summary>
    /// Exchange definitions as the helper read them; every handler sees the same ones.
    /// </summary>
    public class ExchangeDefinition_Handler : IDisposable
    {
        private static readonly Dictionary<string, ExchangeDefinition> s_exchanges = new Dictionary<string, ExchangeDefinition>();
        private static volatile bool s_downloadComplete;

        /// <summary>
        /// True once the exchange list has been read
        /// </summary>
        public bool DownloadComplete
        {
            get { return s_downloadComplete; }
        }

        public ExchangeDefinition GetExchange(string code)
        {
            ExchangeDefinition exchange;
            lock (s_exchanges)
            {
                return s_exchanges.TryGetValue(code, out exchange) ? exchange : null;
            }
        }

        internal static void Load(IEnumerable<ExchangeDefinition> exchanges)
        {
            lock (s_exchanges)
            {
                foreach (ExchangeDefinition exchange in exchanges)
                {
                    s_exchanges[exchange.Code] = exchange;
                }
            }
            s_downloadComplete = true;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Downloads the exchange list, then each exchange's instrument definitions in list order, on
    /// one background thread started on creation.
    /// </summary>
    public class InstrumentDownloadHelper : IDisposable
    {
        private const int LATENCY_MS = 150;

        private readonly Dictionary<string, InstrumentDefinitionRequest> m_requests = new Dictionary<string, InstrumentDefinitionRequest>();
        private readonly ManualResetEvent m_stop = new ManualResetEvent(false);
        private readonly string m_dataFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InstrumentData");
        private volatile bool m_downloadComplete;
        private volatile bool m_disposed;

        public event Action<string, InstrumentDefinitionRequest> InstrumentDownloadEvent;
        public event Action ExchangeDownloadComplete;
        public event Action OnDownloadComplete;

        public InstrumentDownloadHelper()
        {
            new Thread(Download) { IsBackground = true, Name = "InstrumentDownload" }.Start();
        }

        public bool DownloadComplete
        {
            get { return m_downloadComplete; }
        }

        /// <summary>
        /// A copy of each exchange code's request state
        /// </summary>
        public Dictionary<string, InstrumentDefinitionRequest> GetInfo()
        {
            lock (m_requests)
            {
                return new Dictionary<string, InstrumentDefinitionRequest>(m_requests);
            }
        }

        private void Download()
        {
            List<ExchangeDefinition> exchanges = new List<ExchangeDefinition>();
            foreach (string line in File.ReadAllLines(Path.Combine(m_dataFolder, "Exchanges.txt")))
            {
                if (!ServerLatency()) return;
                string[] fields = line.Split(new[] { ',' }, 2);
                if (fields.Length < 2) continue;
                exchanges.Add(new ExchangeDefinition { Code = fields[0].Trim(), DisplayName = fields[1].Trim() });
            }

            lock (m_requests)
            {
                foreach (ExchangeDefinition exchange in exchanges)
                {
                    m_requests[exchange.Code] = InstrumentDefinitionRequest.NOT_REQUESTED;
                }
            }
            ExchangeDefinition_Handler.Load(exchanges);
            Raise(ExchangeDownloadComplete);

            foreach (ExchangeDefinition exchange in exchanges)
            {
                SetState(exchange.Code, InstrumentDefinitionRequest.REQUESTED);
                string file = Path.Combine(m_dataFolder, exchange.Code + ".txt");
                int count = 0;
                if (File.Exists(file))
                {
                    foreach (string line in File.ReadLines(file))
                    {
                        if (!ServerLatency()) return;
                        count++;
                    }
                    Logger.Log(LogLevel.INFO, "InstrumentDownloadHelper - " + count + " instruments for " + exchange.Code);
                }
                else
                {
                    Logger.Log(LogLevel.INFO, "InstrumentDownloadHelper - no instrument file for " + exchange.Code);
                }
                SetState(exchange.Code, InstrumentDefinitionRequest.COMPLETE);
            }

            m_downloadComplete = true;
            Raise(OnDownloadComplete);
        }

        /// <summary>
        /// Waits the fixed latency; false when disposed meanwhile.
        /// </summary>
        private bool ServerLatency()
        {
            return !m_stop.WaitOne(LATENCY_MS);
        }

        private void SetState(string code, InstrumentDefinitionRequest state)
        {
            lock (m_requests)
            {
                m_requests[code] = state;
            }
            Action<string, InstrumentDefinitionRequest> handler = InstrumentDownloadEvent;
            if (handler != null && !m_disposed)
            {
                handler(code, state);
            }
        }

        private void Raise(Action handler)
        {
            if (handler != null && !m_disposed)
            {
                handler();
            }
        }

        public void Dispose()
        {
            m_disposed = true;
            m_stop.Set();
        }
    }
}
