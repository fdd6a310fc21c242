using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BoardStandIn;
using DigitalIntercomLib;
using DigitalIntercomLib.Units;
using Pelledor.CSharpCommon;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The configurator's network jobs against the board stand-in: what each board received.
    /// </summary>
    [Collection("Boards")]
    public class UnitNetworkTests
    {
        /// <summary>
        /// Handed in by xUnit for the "Boards" collection, so board state such as frames and
        /// addresses carries over from one test to the next.
        /// </summary>
        readonly StandInBoards boards;

        public UnitNetworkTests(StandInBoards boards)
        {
            this.boards = boards;
        }

        [Fact]
        public void SearchAndSearchAUsListTheBoardsThatAnswer()
        {
            List<DigitalIntercomUnit> found = new List<DigitalIntercomUnit>();
            DigitalIntercomUnitsFactory factory = new DigitalIntercomUnitsFactory();
            // The handler is removed in the finally block, so it never outlives the test, even
            // when an assert throws.
            factory.UnitFound += found.Add;
            try
            {
                factory.Search(new DummyIProgress());
                // Distinct drops boards that answered more than once, but only the actual side is
                // sorted, so this holds only while StandIn.Boards lists its boards in the same
                // order as the sorted "Mac Type" strings.
                Assert.Equal(boards.StandIn.Boards.Select(b => b.Mac + " " + b.Type),
                    found.Select(u => u.Mac + " " + u.Type).Distinct().OrderBy(s => s));

                found.Clear();
                factory.SearchAUs(new DummyIProgress());
                // SearchAUs should report only apartment units and the master chorus, compared
                // here by runtime type name and IP.
                Assert.Equal(new[] { "ApartmentUnit 127.0.0.3", "ApartmentUnit 127.0.0.4", "MasterChorus 127.0.0.5" },
                    found.Select(u => u.GetType().Name + " " + u.IP).Distinct().OrderBy(s => s));
            }
            finally
            {
                factory.UnitFound -= found.Add;
            }
        }

        [Fact]
        public void ConnectReadsTheVersionAndTheFrontDoorButtonsAndType()
        {
            Board board = boards.Board("FDU");
            // Earlier tests may already have sent frames to this board, so only frames after this
            // count are checked.
            int before = board.Frames.Length;
            FrontDoorUnit fdu = boards.Unit<FrontDoorUnit>(board);

            // Each upload is a Begin/End pair, and the expected frames show exactly one request
            // for each pair, in call order.
            Assert.True(fdu.Connect());
            fdu.UploadVersionBegin();
            Assert.True(fdu.UploadVersionEnd());
            fdu.UploadUnitButtonsBegin();
            fdu.UploadUnitButtonsEnd();
            fdu.UploadFDUTypeBegin();
            fdu.UploadFDUTypeEnd();

            Assert.Equal("1.0", fdu.Version);
            // Button unit 0 has buttons 2 to 5, the internal buttons are 0 and 1.
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, fdu.getAvailableButtons());
            Assert.Equal("Primary", fdu.FduType);
            // The FDU type request carries an empty type attribute, and the version request comes
            // first because it was sent first.
            Assert.Equal(new[]
            {
                "<product><get><version/></get></product>",
                "<product><get><FDUMainHandler><buttonUnits></buttonUnits></FDUMainHandler></get></product>",
                "<product><get><FDUMainHandler type=\"\"></FDUMainHandler></get></product>",
            }, board.Frames.Skip(before));
        }

        [Fact]
        public void FrontDoorCommandsReachTheBoardAsWholeElements()
        {
            Board board = boards.Board("FDU");
            int before = board.Frames.Length;
            FrontDoorUnit fdu = boards.Unit<FrontDoorUnit>(board);

            fdu.SendXmlResetCommand();
            fdu.SendGetIpsCommand(3, "127.0.0.3");
            fdu.sendCallSelectedAuCommand("127.0.0.3");

            // These commands return without waiting for a reply, so the test polls until three new
            // frames have arrived.
            StandInBoards.WaitFor(() => board.Frames.Length >= before + 3);
            Assert.Equal(new[]
            {
                "<product><set><reset type=\"1\"/></set></product>",
                "<product><get><FDUMainHandler><outercom num =\"3\"><ip>127.0.0.3</ip></outercom></FDUMainHandler></get></product>",
                "<product><set><FDUMainHandler make_call= \"\" ip=\"127.0.0.3\"/></set></product>",
            }, board.Frames.Skip(before));
        }

        [Fact]
        public void DownloadOfAFrontDoorUnitSendsItsButtonsAndConfiguresTheApartmentUnits()
        {
            Board fduBoard = boards.Board("FDU");
            // The second argument picks the second board of type AU.
            Board[] auBoards = { boards.Board("AU"), boards.Board("AU", 1) };
            int before = fduBoard.Frames.Length;
            Compound compound = new Compound();
            Apartment apartment = Units.NewApartment(compound);
            apartment.ResidentFirstName = "Anna";
            apartment.ResidentLastName = "Rossi";
            foreach (Board au in auBoards)
            {
                // As the window adds a found unit to an apartment.
                ApartmentUnit unit = boards.Unit<ApartmentUnit>(au);
                unit.Apartment = apartment;
                unit.Root = compound;
                apartment.Add(unit);
            }
            // The FDU is read as a saved project holds it: type Primary, with a single button unit
            // whose id is 8.
            FrontDoorUnit fdu = Units.Read<FrontDoorUnit>(string.Format("<FrontDoorUnit Mac=\"{0}\" IP=\"{1}\" type=\"Primary\">" +
                "<buttonUnits><ButtonUnit id=\"8\"/></buttonUnits></FrontDoorUnit>", fduBoard.Mac, fduBoard.IP));
            compound.addFrontDoor().Add(fdu);
            fdu.Root = compound;
            // Button 1 goes to the apartment, so its frame below carries the resident's names and
            // the IPs of both AUs, in the order they were added.
            fdu.assignButtons(1, apartment);

            fdu.DownloadConfigurationBegin(new DummyIProgress());
            Assert.True(fdu.DownloadConfigurationEnd());

            // Waiting for SAVE as the last frame ensures the whole delete, begin, button, end,
            // save sequence has arrived before it is compared.
            StandInBoards.WaitFor(() => fduBoard.Frames.LastOrDefault() == StandInBoards.SAVE);
            Assert.Equal(new[]
            {
                "<product><set><FDUMainHandler><buttons command=\"delete\"></buttons></FDUMainHandler></set></product>",
                "<product><set><FDUMainHandler><buttons command=\"begin\"></buttons></FDUMainHandler></set></product>",
                "<product><set><FDUMainHandler><buttons><button num=\"1\" l_name=\"Rossi\" f_name=\"Anna\" building=\"0\" floor=\"0\" apartment_num=\"0\">" +
                    "<ip>127.0.0.3</ip><ip>127.0.0.4</ip></button></buttons></FDUMainHandler></set></product>",
                "<product><set><FDUMainHandler><buttons command=\"end\"></buttons></FDUMainHandler></set></product>",
                StandInBoards.SAVE,
            }, fduBoard.Frames.Skip(before));
            for (int i = 0; i < 2; i++)
            {
                // Each AU is paired with the other one, so for i = 0 the board must save id 0 and
                // an intercom entry with auBoards[1]'s IP and id 1.
                Board au = auBoards[i], other = auBoards[1 - i];
                StandInBoards.WaitFor(() => au.Frames.LastOrDefault() == StandInBoards.SAVE);
                Assert.Contains("<ApartmentUnitMainHandler id=\"" + i + "\" />", au.Saved);
                Assert.Contains("<ApartmentUnitMainHandler><intercom name=\"\" stream_name=\"audio\" ip=\"" + other.IP + "\" id=\"" + (1 - i) + "\" /></ApartmentUnitMainHandler>", au.Saved);
                // The same FDU entry, type Primary and empty name, must reach both apartment
                // units.
                Assert.Contains("<ApartmentUnitMainHandler><FDU ip=\"127.0.0.2\" type=\"Primary\" name=\"\" /></ApartmentUnitMainHandler>", au.Saved);
                Assert.Contains("<ApartmentUnitMainHandler residentFirstName=\"Anna\" residentLastName=\"Rossi\" />", au.Saved);
            }
        }

        [Fact]
        public void DownloadOfTheGuardAndOfARightClickedApartmentSendTheirCallTargets()
        {
            Board guardBoard = boards.Board("GU"), mcBoard = boards.Board("MC");
            Board au = boards.Board("AU"), otherAu = boards.Board("AU", 1), fdu = boards.Board("FDU"), camera = boards.Board("CU"), relay = boards.Board("REU");
            Compound compound = new Compound();
            Apartment apartment = Units.NewApartment(compound), other = Units.NewApartment(compound);
            apartment.ResidentLastName = "Rossi";
            other.ResidentLastName = "Bianchi";
            MasterChorus master = boards.Unit<MasterChorus>(mcBoard);
            master.InternetGatewayIP = "127.0.0.99";
            // The master chorus joins the first apartment, so that apartment's outercom entry
            // later lists both the AU's IP and the master chorus's IP.
            foreach (ApartmentUnit unit in new[] { boards.Unit<ApartmentUnit>(au), master, boards.Unit<ApartmentUnit>(otherAu) })
            {
                // Only the second AU board goes to the other apartment.
                unit.Apartment = unit.IP == otherAu.IP ? other : apartment;
                unit.Apartment.Add(unit);
            }
            compound.addFrontDoor().Add(boards.Unit<FrontDoorUnit>(fdu));
            compound[0].addCameras().Add(boards.Unit<CameraUnit>(camera));
            compound.addRelays().Add(boards.Unit<RelayUnit>(relay));
            Guard guard = compound.addGuard();
            guard.Add(boards.Unit<GuardUnit>(guardBoard));
            compound.Root = compound;
            // The download handler ends with a message box, so RunToMessage is used to close it
            // and wait for the handler to finish.
            Action<object> download = item => Window.RunToMessage(f =>
            {
                f.SelectNode(item);
                f.Call("apartmentDownloadConfigurationMenuItem_Click", null, EventArgs.Empty);
            });

            // The Apartment tab shows the first apartment while the other one is right-clicked.
            Window.Run(f =>
            {
                f.Open(compound);
                f.SelectNode(apartment);
                // The double-click loads the apartment into the Apartment tab, which is why
                // currentApartment is checked further down.
                f.Call("compoundTreeView_NodeMouseDoubleClick", null, null);
            });
            // Counts are recorded here to prove that downloading the other apartment sends nothing
            // to the first apartment's AU or to the guard.
            int auFrames = au.Frames.Length, guardFrames = guardBoard.Frames.Length;
            download(other);
            // Only the other apartment's AU should receive the Bianchi resident frame.
            StandInBoards.WaitFor(() => otherAu.Saved.Contains("<ApartmentUnitMainHandler residentFirstName=\"\" residentLastName=\"Bianchi\" />"));
            Assert.Equal(auFrames, au.Frames.Length);
            Assert.Equal(guardFrames, guardBoard.Frames.Length);
            // A download from a right-clicked node must leave the apartment shown in the tab
            // unchanged.
            Window.Run(f => Assert.Same(apartment, f.Get<Apartment>("currentApartment")));

            download(guard);
            download(apartment);

            // Both downloads run in the background, so the test waits until the guard and the
            // master chorus have each saved.
            StandInBoards.WaitFor(() => guardBoard.Frames.LastOrDefault() == StandInBoards.SAVE && mcBoard.Frames.LastOrDefault() == StandInBoards.SAVE);
            string handler = "<ApartmentUnitMainHandler>{0}</ApartmentUnitMainHandler>";
            // Each unit is sent under the label of its group.
            Assert.Contains(string.Format(handler, "<FDU ip=\"" + fdu.IP + "\" type=\"Secondary\" name=\"" + compound.FrontDoors[0].Label + "\" />"), guardBoard.Saved);
            Assert.Contains(string.Format(handler, "<cam ip=\"" + camera.IP + "\" name=\"" + compound[0].Cameras[0].Label + "\" />"), guardBoard.Saved);
            // The relay entry always carries five empty name elements.
            Assert.Contains(string.Format(handler, "<relayUnit ip=\"" + relay.IP + "\" name=\"" + compound.Relays[0].Label + "\"><name></name><name></name><name></name><name></name><name></name></relayUnit>"), guardBoard.Saved);
            // The outercom number is 0, and both IPs of the Rossi apartment are listed.
            Assert.Contains(string.Format(handler, "<outercom num=\"0\" name=\"" + apartment.Label + "\" residentFirstName=\"\" residentLastName=\"Rossi\">" +
                "<ip>" + au.IP + "</ip><ip>" + mcBoard.IP + "</ip></outercom>"), guardBoard.Saved);
            // The master chorus is given the guard as outercom 4, named "Guard Unit", with the
            // guard's IP.
            Assert.Contains(string.Format(handler, "<outercom num=\"4\" name=\"Guard Unit\" residentFirstName=\"\" residentLastName=\"\"><ip>" + guardBoard.IP + "</ip></outercom>"), mcBoard.Saved);
            // The gateway set on the master chorus before the download is saved as well.
            Assert.Contains("<MasterChorusHandler internetGatewayIP=\"127.0.0.99\" />", mcBoard.Saved);
        }

        [Fact]
        public void ResetOfAMasterChorusClearsItsListsAndSaves()
        {
            Board board = boards.Board("MC");
            int before = board.Frames.Length;

            // The reset blanks the gateway, sets the call lists to NONE, writes an intercom
            // placeholder, sets id 0 and then saves, in that order.
            Assert.True(boards.Unit<MasterChorus>(board).ResetConfiguration());

            StandInBoards.WaitFor(() => board.Frames.LastOrDefault() == StandInBoards.SAVE);
            Assert.Equal(new[]
            {
                "<product><set><MasterChorusHandler internetGatewayIP=\"\"/></set></product>",
                "<product><set><ApartmentUnitMainHandler><FDU ip=\"NONE\" type=\"\" /><cam ip=\"NONE\" /><relayUnit ip=\"NONE\" /><outercom ip=\"NONE\" /></ApartmentUnitMainHandler></set></product>",
                "<product><set><ApartmentUnitMainHandler><intercom name=\"XXX\" stream_name=\"audio\" ip=\"NONE\" id=\"0\" /></ApartmentUnitMainHandler></set></product>",
                "<product><set><ApartmentUnitMainHandler id= \"0\"/></set></product>",
                StandInBoards.SAVE,
            }, board.Frames.Skip(before));
        }

        [Fact]
        public void DateAndTimeReachAConnectedApartmentUnit()
        {
            Board board = boards.Board("AU");
            ApartmentUnit unit = boards.Unit<ApartmentUnit>(board);

            Assert.True(unit.Connect());
            unit.sendUpdateDateCommand(new DateTime(2024, 3, 5, 14, 7, 59));

            // The frame gives day-month-year without leading zeros and then hours-minutes, with
            // seconds sent as 0 whatever was passed (59 here).
            StandInBoards.WaitFor(() => board.Frames.LastOrDefault() == "<product><set><RTC new_time=\"5-3-2024 14-7-0\"/></set></product>");
        }

        [Fact]
        public void SetStaticIpMovesTheBoard()
        {
            Board board = boards.Board("CU");
            CameraUnit unit = boards.Unit<CameraUnit>(board);

            Assert.True(unit.setStaticIp("127.0.0.27"));

            Assert.Equal(new[] { "127.0.0.27", "255.0.0.0", "127.0.0.27" }, new[] { board.IP, board.SubnetMask, board.DefaultGateway });
            Assert.Equal("127.0.0.27", unit.IP);
            // A version round trip at the new address shows the unit really followed the board.
            unit.UploadVersionBegin();
            Assert.True(unit.UploadVersionEnd());
        }

        [Fact]
        public void ABoardThatDropsItsReplyConnectionIsSeenDisconnected()
        {
            Board board = boards.Board("GU");
            GuardUnit unit = boards.Unit<GuardUnit>(board);
            // A connection and one reply come first, so there is a reply connection in place to
            // drop.
            Assert.True(unit.Connect());
            unit.UploadVersionBegin();
            Assert.True(unit.UploadVersionEnd());
            List<string> lost = new List<string>();
            // The delegate is kept in a variable so that the very same instance can be removed
            // from the shared collection instance in the finally block.
            OnUnitDisconnected handler = lost.Add;
            DigitalIntercomUnitsCollection.Instance.OnUnitDisconnected += handler;
            try
            {
                boards.StandIn.Drop(board.IP);

                StandInBoards.WaitFor(() => lost.Contains(board.IP));
                Assert.False(unit.Connected);
            }
            finally
            {
                DigitalIntercomUnitsCollection.Instance.OnUnitDisconnected -= handler;
            }
        }

        [Fact]
        public void FirmwareUpdateUploadsTheFileAndReportsTheResult()
        {
            Board board = boards.Board("AU", 1);
            ApartmentUnit unit = boards.Unit<ApartmentUnit>(board);
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, new byte[] { 1, 2, 3, 4 });
            List<string> status = new List<string>();
            unit.UnitFirmwareUpdate += (u, message) => status.Add(message);

            unit.UpdateFirmware(file);

            // Status messages arrive in the background, so the test waits for the one that begins
            // with "Update".
            StandInBoards.WaitFor(() => status.Any(s => s.StartsWith("Update")));
            // The board must hold the uploaded bytes unchanged, and the update command must be
            // among its frames.
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, board.Firmware);
            Assert.Contains("<product><set><update_firmware/></set></product>", board.Frames);
            // The final status is the success text with its trailing newline.
            Assert.Equal("Update Succeed\n", status.Last());
        }
    }
}
