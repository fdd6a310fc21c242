/*
 * Drives an apartment-unit product through set frames parsed as if they came in on its TCP port.
 * It uses a subclass that keeps every unit in one list and counts saves, and a GUI that records
 * the calls made on it. One test checks that the unit lists and apartments sent by the
 * configurator are built, deduplicated and cleared, and that other frames reach the base product.
 * The other test follows a front door call and an apartment answer through the call handler's busy
 * flag and the recorded GUI calls. Each test first destroys the shared units collection, because
 * the product listens on port 2008 in this process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using DigitalIntercomLib;
using DigitalIntercomLib.Units;
using Pelledor.CSharpCommon;
using Pelledor.DigitalIntercomCSharpLib.ProductDigitalIntercom;
using Xunit;

namespace Tests
{
    public class ProductDigitalIntercomTests
    {
        /// <summary>
        /// An apartment unit board that keeps its units in one list.
        /// </summary>
        class Intercom : ProductDigitalIntercom
        {
            /// <summary>
            /// Units of every type live together here; the overrides below find and clear them by
            /// runtime type and IP over this one list.
            /// </summary>
            public readonly List<DigitalIntercomUnit> Units = new List<DigitalIntercomUnit>();
            /// <summary>
            /// Exposes the base product's apartments dictionary, keyed by the apartment number from
            /// the num attribute, so Apartments[7] is the outercom with num 7.
            /// </summary>
            public Dictionary<int, Apartment> Apartments { get { return apartments; } }
            public int Saves;

            public Intercom() : base("AU")
            {
                // The base constructor has already run, so these assignments replace whatever it
                // left in apartments and CallHandler.
                apartments = new Dictionary<int, Apartment>();
                CallHandler = new CallHandler();
            }

            protected override void AddToList(DigitalIntercomUnit unit) { Units.Add(unit); }
            /// <summary>
            /// The caller type is ignored: any unit with the IP matches, whatever board type the
            /// frame names.
            /// </summary>
            public override DigitalIntercomUnit FindInList(BoardType_E callerType, string ip) { return FindInList(ip); }
            /// <summary>
            /// Returns the first unit with the IP, or null when there is none.
            /// </summary>
            public override DigitalIntercomUnit FindInList(string ip) { return Units.FirstOrDefault(u => u.IP == ip); }
            protected override DigitalIntercomUnit FindInList(Type listType, string ip) { return Units.FirstOrDefault(u => u.GetType() == listType && u.IP == ip); }
            /// <summary>
            /// Compares exact runtime types, so units of a subclass of listType are kept.
            /// </summary>
            protected override void ClearList(Type listType) { Units.RemoveAll(u => u.GetType() == listType); }
            /// <summary>
            /// Only counts calls, so a test can check that a save frame reached the product.
            /// </summary>
            public override void saveConfig() { Saves++; }

            /// <summary>
            /// A set frame as it comes in on the product's TCP port.
            /// </summary>
            public void Set(string xml)
            {
                // Wraps the inner XML in a product set frame with a 0:XML: header and a |
                // terminator, ASCII encoded, so parseTCPMessage sees one whole message.
                byte[] data = Encoding.ASCII.GetBytes("0:XML:<product><set>" + xml + "</set></product>|");
                // The assertions that follow Set rely on the frame having been handled by the time
                // this call returns.
                parseTCPMessage(data, data.Length, new TCPConnection("127.0.0.1"));
            }
        }

        class Gui : IDigitalIntercomGUI
        {
            /// <summary>
            /// Holds Ring, StopRing, SetCaller with the IP, PlayAV with the URL and StopURL in call
            /// order; muting and the path overload of PlayAV are not recorded.
            /// </summary>
            public readonly List<string> Calls = new List<string>();
            public void Ring(string ringFileName, int duration) { Calls.Add("Ring"); }
            public void StopRing() { Calls.Add("StopRing"); }
            public void MuteAudioOut(bool mute) { }
            public void SetCaller(int screenNum, DigitalIntercomUnit unit) { Calls.Add("SetCaller " + unit.IP); }
            public void PlayAV(string url, int screenNum) { Calls.Add("PlayAV " + url); }
            public void PlayAV(string url, string path, int screenNum) { }
            public void StopURL(int screenNum) { Calls.Add("StopURL"); }
            public int RtspPlayersCount { get { return 1; } }
        }

        /// <summary>
        /// Contains a secondary front door, an apartment unit with id 2, a camera, and a relay with
        /// two relay names. It also contains apartment 7, which has three ip children that name
        /// only two distinct addresses.
        /// </summary>
        const string LISTS = "<ApartmentUnitMainHandler><FDU ip=\"127.0.0.3\" type=\"secondary\" name=\"Door\" />" +
            "<intercom name=\"Hall\" stream_name=\"audio\" ip=\"127.0.0.4\" id=\"2\" /><cam ip=\"127.0.0.5\" name=\"Yard\" />" +
            "<relayUnit ip=\"127.0.0.6\" name=\"Gate\"><name>a</name><name>b</name></relayUnit>" +
            "<outercom num=\"7\" name=\"Flat 7\" residentFirstName=\"Ann\" residentLastName=\"Lee\"><ip>127.0.0.8</ip><ip>127.0.0.8</ip><ip>127.0.0.9</ip></outercom>" +
            "</ApartmentUnitMainHandler>";

        /// <summary>
        /// The product listens on TCP 2008 in this process: a units collection left listening
        /// there by another test is closed first, as the configurator closes it.
        /// </summary>
        static Intercom NewIntercom()
        {
            DigitalIntercomUnitsCollection.DestroyInstance();
            return new Intercom();
        }

        [Fact]
        public void KeepsTheUnitListsTheConfiguratorSends()
        {
            using (Intercom intercom = NewIntercom())
            {
                intercom.Set(LISTS);
                // Units appear in the order of their elements in LISTS; the outercom element adds
                // nothing to Units and goes into Apartments instead.
                Assert.Equal(new[] { "FrontDoorUnit 127.0.0.3 Door", "ApartmentUnit 127.0.0.4 Hall", "CameraUnit 127.0.0.5 Yard", "RelayUnit 127.0.0.6 Gate" },
                    intercom.Units.Select(u => u.GetType().Name + " " + u.IP + " " + u.Name));
                // The lower-case type attribute secondary comes back capitalised.
                Assert.Equal("Secondary", ((FrontDoorUnit)intercom.Units[0]).FduType);
                Assert.Equal(2, ((ApartmentUnit)intercom.Units[1]).ID);
                // Relay names are indexed from zero, so index 1 is the second name element, b.
                Assert.Equal("b", ((RelayUnit)intercom.Units[3]).getRelayName(1));
                Apartment apartment = intercom.Apartments[7];
                Assert.Equal("Flat 7 Ann Lee", apartment.Label + " " + apartment.ResidentFirstName + " " + apartment.ResidentLastName);
                // Three ip children with one repeated address give two units, so a repeated IP is
                // kept once.
                Assert.Equal(new[] { "127.0.0.8", "127.0.0.9" }, apartment.Select(u => u.IP));

                // The lists the configurator clears before a download or on a reset.
                intercom.Set("<ApartmentUnitMainHandler><FDU ip=\"NONE\" type=\"\" /><cam ip=\"NONE\" /><relayUnit ip=\"NONE\" /><outercom ip=\"NONE\" /></ApartmentUnitMainHandler>");
                // After the NONE entries no unit of any type is left, including the apartment
                // unit, for which the frame has no element.
                Assert.Empty(intercom.Units);

                // Save and the frames of the product's own features go on to the base product.
                ProductTests.ValueFeature feature = new ProductTests.ValueFeature(intercom);
                intercom.Set("<value value=\"x\"/>");
                intercom.Set("<save/>");
                // x 1 shows that the value frame reached the feature and that the save frame
                // called saveConfig once.
                Assert.Equal("x 1", feature.Value + " " + intercom.Saves);
            }
        }

        [Fact]
        public void AnIncomingCallRingsAndStopsAndAReplyPlaysTheAnsweringUnit()
        {
            // The front door unit at 127.0.0.3 is told that its call ended. A listener there stands
            // for it; without one the product, which listens on every address, takes that frame.
            TcpListener fdu = new TcpListener(IPAddress.Parse("127.0.0.3"), 2008);
            // ReuseAddress lets this listener bind while the product also listens on port 2008.
            fdu.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            fdu.Start();
            // Disposing the listener's socket at the end releases the address and port for later
            // tests.
            using (fdu.Server)
            using (Intercom intercom = NewIntercom())
            {
                Gui gui = new Gui();
                // Init gives the product the GUI, which then receives the ring, caller and play
                // calls recorded below.
                intercom.Init(gui);
                List<bool> busy = new List<bool>();
                // Adds one entry per state change, holding the new state's busy flag.
                intercom.CallHandler.StateChanged += (oldState, newState) => busy.Add(newState.Busy);
                intercom.Set(LISTS);

                // A start from the front door's IP with caller_type primary makes that front door
                // the caller and rings.
                intercom.Set("<ApartmentUnitMainHandler incoming_call=\"start\" ip=\"127.0.0.3\" port=\"8554\" stream_name=\"AV\" id=\"1\" caller_type=\"primary\" />");
                Assert.Same(intercom.Units[0], intercom.State.Caller.Unit);
                Assert.Equal(BoardType_E.PRIMARY_FDU, intercom.State.Caller.BoardType);
                // Stopping the call gives StopRing and StopURL, and the busy flag goes back to
                // false.
                intercom.Set("<ApartmentUnitMainHandler incoming_call=\"stop\" ip=\"127.0.0.3\" />");

                // An answer from the second unit of apartment 7 plays an RTSP URL built from its
                // ip, port and stream_name, and then sets that unit as the caller.
                intercom.Set("<FDUMainHandler answer_call=\"start\" ip=\"127.0.0.9\" port=\"8554\" stream_name=\"audio\" />");
                // Apartments[7][1] is the second unit of apartment 7, the one whose IP the answer
                // frame names.
                Assert.Same(intercom.Apartments[7][1], intercom.State.Caller.Unit);
                intercom.Set("<FDUMainHandler answer_call=\"stop\" ip=\"127.0.0.9\" />");

                // Two calls, each busy on start and free on stop, give four state changes.
                Assert.Equal(new[] { true, false, true, false }, busy);
                Assert.Equal(new[] { "Ring", "SetCaller 127.0.0.3", "StopRing", "StopURL",
                    "PlayAV rtsp://127.0.0.9:8554/audio", "SetCaller 127.0.0.9", "StopRing", "StopURL" }, gui.Calls);

                // A caller that gives no caller_type rings as one from an unknown place.
                intercom.Set("<ApartmentUnitMainHandler incoming_call=\"start\" ip=\"127.0.0.3\" port=\"8554\" stream_name=\"AV\" id=\"1\" />");
                // Without caller_type, the board type is UNKNOWN_PLACE even though the IP belongs
                // to a known front door.
                Assert.Equal(BoardType_E.UNKNOWN_PLACE, intercom.State.Caller.BoardType);
            }
        }
    }
}
