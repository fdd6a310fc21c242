using System;
using System.IO;
using System.Linq;
using System.Threading;
using BoardStandIn;
using DigitalIntercomLib.Units;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The board stand-in (stubs/BoardStandIn) started in the test process, and the configurator's
    /// listener for the boards' replies, for the tests of the "Boards" collection.
    /// </summary>
    public class StandInBoards : IDisposable
    {
        public const string SAVE = "<product><set><save/></set></product>";

        public readonly StandIn StandIn = new StandIn(TextWriter.Null, StandIn.DefaultBoards());

        public StandInBoards()
        {
            // A fresh listener, whether or not an earlier test's window started one.
            DigitalIntercomUnitsCollection.DestroyInstance();
            DigitalIntercomUnitsCollection.Instance.StartListen();
        }

        public Board Board(string type, int index = 0)
        {
            return StandIn.Boards.Where(board => board.Type == type).ElementAt(index);
        }

        /// <summary>
        /// A unit of the project for the board, as a saved project holds it.
        /// </summary>
        public T Unit<T>(Board board) where T : DigitalIntercomUnit, new()
        {
            return Units.Make<T>(board.Mac, board.IP);
        }

        /// <summary>
        /// Waits up to ten seconds for what the configurator sent to reach the board.
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
                Thread.Sleep(50);
            Assert.True(condition());
        }

        public void Dispose()
        {
            StandIn.Dispose();
            DigitalIntercomUnitsCollection.DestroyInstance();
        }
    }

    [CollectionDefinition("Boards")]
    public class StandInBoardsCollection : ICollectionFixture<StandInBoards>
    {
    }
}
