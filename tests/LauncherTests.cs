/*
 * Checks three launcher pieces from outside. The download popup runs by pumping the Windows
 * message loop on the test thread until it has shown and hidden itself. The request-time store is
 * probed before and after an update, and the local message constructor gets valid and invalid
 * arguments.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace L2DotNetLauncher.Tests
{
    public class LauncherTests
    {
        [Fact]
        public void InstrumentDownloadShowsListsEveryExchangeAndHidesWhenDone()
        {
            using (InstrumentDownload popup = new InstrumentDownload())
            {
                ListView complete = (ListView) popup.Controls["InstrumentListComplete"];
                ProgressBar progress = (ProgressBar) popup.Controls["DownloadProgress"];
                bool shown = false;
                Stopwatch watch = Stopwatch.StartNew();
                // Ends once the popup has been seen showing its complete list and is now hidden,
                // or after 30 seconds, so a popup that never shows or never hides fails the
                // asserts below instead of hanging.
                while (!(shown && !popup.Visible) && watch.Elapsed < TimeSpan.FromSeconds(30))
                {
                    // With no Application.Run here, DoEvents is what lets queued window messages,
                    // the popup's included, be handled on this thread.
                    Application.DoEvents();
                    Thread.Sleep(20);
                    // The |= latches, so one poll that sees both visible is enough even though the
                    // popup hides later.
                    shown |= popup.Visible && complete.Visible;
                }

                Assert.True(shown);
                Assert.False(popup.Visible);
                Assert.Equal(new[] { "Australian Securities Exchange(ASX)", "New York Stock Exchange(NYSE)", "London Stock Exchange(LSE)", "Tokyo Stock Exchange(TSE)" },
                    complete.Items.Cast<ListViewItem>().Select(item => item.Text));
                Assert.Empty(((ListView) popup.Controls["InstrumentListRequired"]).Items);
                Assert.Equal(progress.Maximum, progress.Value);
            }
        }

        [Fact]
        public void InstrumentRequestTimeDBAsksAgainOnlyOutsideTheWindow()
        {
            InstrumentRequestTimeDB db = new InstrumentRequestTimeDB();
            Assert.True(db.IsRequestRequiredForInstrument("BHP"));
            db.UpdateRequestTimeForInstrument("BHP");
            Assert.False(db.IsRequestRequiredForInstrument("BHP"));
            // An update for BHP leaves other instruments still needing a request.
            Assert.True(db.IsRequestRequiredForInstrument("CBA"));
        }

        [Fact]
        public void DotNetLauncherLocalMessageRefusesEmptyBodyAndFamily()
        {
            DotNetLauncherLocalMessage message = new DotNetLauncherLocalMessage("body", "family", null);
            Assert.Equal("body", message.MessageBody);
            Assert.Null(message.SubFamily);

            Assert.Throws<ArgumentOutOfRangeException>(() => new DotNetLauncherLocalMessage("", "family", "sub"));
            Assert.Throws<ArgumentNullException>(() => new DotNetLauncherLocalMessage("body", null, "sub"));
        }
    }
}
