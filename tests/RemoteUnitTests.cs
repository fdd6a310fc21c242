/*
 * Tests the remote unit base through a board subclass and a connection that records each message
 * sent and answers with a fixed reply. The firmware update runs three send-and-receive steps
 * between LongPeriodTaskBegin and LongPeriodTaskEnd, writing each reply to a console and raising
 * progress. The version test checks that one read of Version sends one message through the
 * connection and parses the reply, and that a failed send yields an empty reply.
 */
using System.Collections.Generic;
using System.Text;
using Pelledor;
using Pelledor.CSharpCommon;
using Xunit;

namespace Tests
{
    public class RemoteUnitTests
    {
        class Console : IConsole
        {
            public StringBuilder Text = new StringBuilder();
            public void AppendText(string message) { Text.Append(message); }
        }

        /// <summary>
        /// A connection that answers every message with a fixed reply, or fails to send.
        /// </summary>
        class Link : UnitConnection
        {
            /// <summary>
            /// Each message as text, in send order.
            /// </summary>
            public List<string> Sent = new List<string>();
            public string Reply = "OK";
            public bool Fail;
            public Link(RemoteUnit unit) : base("TEST", unit) { }
            public override bool Connect() { return true; }
            public override void Disconnect() { }
            public override bool Connected { get { return true; } }
            /// <summary>
            /// Ignores buffer size and timeout and returns the whole reply every time.
            /// </summary>
            public override byte[] RecieveAllData(int bufferSize, int timeout) { return Encoding.UTF8.GetBytes(Reply); }
            public override bool SendMessage(byte[] data, int length)
            {
                Sent.Add(Encoding.UTF8.GetString(data, 0, length));
                // With Fail set, the message is still recorded, but the send reports failure.
                return !Fail;
            }
        }

        /// <summary>
        /// Sends a firmware file in three parts on the long-task thread, reporting each one.
        /// </summary>
        class Board : RemoteUnit
        {
            public bool Result;
            public Board() : base("TEST") { }

            public override void UpdateFirmware(string filename, IProgress progress, IConsole console, bool waitForResponce)
            {
                // The work runs on the long-task thread and gets filename inside an object array,
                // hence the cast and index 0.
                LongPeriodTaskBegin(progress, console, list =>
                {
                    for (int part = 1; part <= 3; part++)
                    {
                        byte[] reply = UnitConnection.SendRecieveData(((object[])list)[0] + " " + part, 16, 100);
                        console.AppendText(Encoding.UTF8.GetString(reply) + part);
                        // Progress becomes 30, 60 and 90 for parts 1 to 3.
                        progress.Value = part * 30;
                    }
                }, filename);
                // Result stays false unless the caller waits for the task's outcome.
                if (waitForResponce)
                    Result = LongPeriodTaskEnd();
            }

            protected override void FillVersion()
            {
                // A reply of 2.7 splits into major 2 and minor 7.
                string[] parts = Encoding.UTF8.GetString(UnitConnection.SendRecieveData("VERSION", 16, 100)).Split('.');
                version = new RemoteUnitVersion { ProductName = "Board", Major = int.Parse(parts[0]), Minor = int.Parse(parts[1]) };
            }

            public override void ParseMessage(byte[] data, int messageLength) { }
        }

        [Fact]
        public void LongTaskReportsProgressAndConsoleThroughTheUnitConnection()
        {
            Board board = new Board();
            Link link = new Link(board);
            board.UnitConnection = link;
            Progress progress = new Progress();
            Console console = new Console();

            Assert.True(board.Connect());
            // The assertions right after this three-argument call hold only once the task has
            // finished, so this call waits for it.
            board.UpdateFirmware("fw.bin", progress, console);

            Assert.True(board.Result);
            Assert.Equal(new[] { "fw.bin 1", "fw.bin 2", "fw.bin 3" }, link.Sent);
            Assert.Equal("OK1OK2OK3", console.Text.ToString());
            // The last part leaves the value at 90, which is also the maximum.
            Assert.Equal(new[] { 90, 90 }, new[] { progress.Max, progress.Value });
            Assert.True(progress.Done);
        }

        [Fact]
        public void VersionIsAskedOnceAndAFailedSendReceivesNothing()
        {
            Board board = new Board();
            Link link = new Link(board) { Reply = "2.7" };
            board.UnitConnection = link;

            // Reading Version calls FillVersion; the parts it doesn't set print as 0, giving
            // 2.7.0.0.
            Assert.Equal("Board Version 2.7.0.0", board.Version.ToString());
            Assert.Equal(new[] { "VERSION" }, link.Sent);

            link.Fail = true;
            // A failed send gets an empty array rather than the fixed reply.
            Assert.Empty(link.SendRecieveData("VERSION", 16, 100));
        }
    }
}
