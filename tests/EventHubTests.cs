/*
 * Tests the hub end to end by running the start as a child process: each test writes its calls as
 * input lines, then compares the client calls the start prints with the expected lines, in order.
 * Request and Beat build the two lines most tests expect. Each Run starts a new process, so no hub
 * state passes between tests.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace SignalREvents.Tests
{
    /// <summary>
    /// Tests of the hub's calls, each run through the start: lines go to its standard input, and the
    /// calls delivered to clients are read from its standard output.
    /// </summary>
    public class EventHubTests
    {
        #region Helpers

        /// <summary>
        /// Runs the start on these input lines and gives back the lines it writes.
        /// </summary>
        private static string[] Run(params string[] lines)
        {
            // Shell execution is off because redirecting standard input and output requires it.
            var start = new ProcessStartInfo("mono", "Example.exe")
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            using (Process process = Process.Start(start))
            {
                // Input is closed after the last line so that the start's read loop sees end of
                // input and exits; without that, ReadToEnd would never return.
                process.StandardInput.Write(string.Join("\n", lines) + "\n");
                process.StandardInput.Close();
                // Output is read to its end before waiting, so a full output pipe cannot stall the
                // child.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // Dropping empty entries removes the blank entry after the final newline; standard
                // error is not redirected, so messages from failed calls never appear in the
                // result.
                return output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        private static string Request(string connectionId) => connectionId + " <- ClientConnectionGuidRequest()";

        private static string Beat(string connectionId) => connectionId + " <- ClientConnectionBeatReceived()";

        #endregion

        #region Tests

        [Fact]
        public void ConnectAsksForTheGuidDisconnectLeavesTheListAndFailedCallsAreServedOn()
        {
            Guid paired = Guid.NewGuid();
            // Nope and the unparsable guid fail but later lines still run; the expected lines show
            // that x1's beat reaches only e1, not the disconnected c1.
            Assert.Equal(new[] { Request("c1"), Request("e1"), Beat("e1") },
                Run("c1 Nope", "c1 SendConnectionGuid no-guid", "c1 connect", $"c1 SendConnectionGuid {paired}", "c1 reconnect",
                    "c1 disconnect", "e1 connect", $"e1 SendConnectionGuid {paired}", $"x1 AddNoahClient {paired}"));
        }

        [Fact]
        public void SendConnectionGuidPairsReplacesAndDropsAnUnlistedCaller()
        {
            Guid first = Guid.NewGuid(), second = Guid.NewGuid(), dropped = Guid.NewGuid();
            // After c2 sends second, AddNoahClient on first prints nothing; d2 never connected, so
            // its guid gets no beat.
            Assert.Equal(new[] { Request("c2"), Beat("c2"), Request("m2"), Beat("c2") },
                Run("c2 connect", $"c2 SendConnectionGuid {first}", $"x2 AddNoahClient {first}",
                    $"c2 SendConnectionGuid {second}", $"x2 AddNoahClient {first}", "m2 connect", $"x2 AddNoahClient {second}",
                    $"d2 SendConnectionGuid {dropped}", $"x2 AddNoahClient {dropped}"));
        }

        [Fact]
        public void AddNoahClientBeatsOnlyTheEntryHoldingTheGuid()
        {
            Guid paired = Guid.NewGuid();
            // A guid that no connection sent gives no line.
            Assert.Equal(new[] { Request("c3"), Beat("c3") },
                Run("c3 connect", $"c3 SendConnectionGuid {paired}", $"x3 AddNoahClient {Guid.NewGuid()}", $"x3 AddNoahClient {paired}"));
        }

        [Fact]
        public void SendEventBeatsThePairedConnectionOnlyFromAnUnlistedCaller()
        {
            Guid paired = Guid.NewGuid(), other = Guid.NewGuid();
            // c4's own SendEvent prints nothing; n4 removes itself first, then its SendEvent beats
            // c4, which holds paired.
            Assert.Equal(new[] { Request("c4"), Request("d4"), Request("n4"), "n4 <- RemoveNoahClientReceived()", Beat("c4") },
                Run("c4 connect", $"c4 SendConnectionGuid {paired}", "d4 connect", $"d4 SendConnectionGuid {other}",
                    $"c4 SendEvent x {paired} hi", "n4 connect", $"n4 RemoveNoahClient x {paired}", $"n4 SendEvent x {paired} hi"));
        }

        [Fact]
        public void RemoveNoahClientAnswersOnceAndLeavesTheList()
        {
            Guid paired = Guid.NewGuid();
            // The second remove adds no line.
            Assert.Equal(new[] { Request("c5"), "c5 <- RemoveNoahClientReceived()" },
                Run("c5 connect", $"c5 RemoveNoahClient x {paired}", $"c5 RemoveNoahClient x {paired}"));
        }

        #endregion
    }
}
