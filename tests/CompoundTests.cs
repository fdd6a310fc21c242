/*
 * Tests of the compound model without the form. A compound holding buildings, floors, apartments,
 * a guard, a front door, a camera and a relay is built in code, saved and reopened. Front door
 * button assignments are checked as apartments are assigned, unassigned and removed, and as a
 * parsed board reply confirms them. Links between items are checked with Assert.Same, so a
 * reopened file must resolve each link to the one object in the tree rather than to a copy.
 */
using System.IO;
using System.Linq;
using DigitalIntercomLib;
using DigitalIntercomLib.Units;
using Xunit;

namespace Tests
{
    public class CompoundTests
    {
        /// <summary>
        /// A compound with every kind of item, built as the configurator's menus build it.
        /// </summary>
        static Compound BuildCompound(out FrontDoorUnit fdu)
        {
            Compound compound = new Compound();
            // NewApartment also gives the compound its first building and floor, which the next
            // two lines fetch by index.
            Apartment first = Units.NewApartment(compound);
            Building building = compound[0];
            Floor floor = building[0];
            first.ResidentFirstName = "Anna";
            first.ResidentLastName = "Rossi";
            Apartment second = building.AddNewApartment(floor);
            first.Add(Units.Make<ApartmentUnit>("00:00:00:00:00:01", "127.0.0.11"));
            first.Add(Units.Make<MasterChorus>("00:00:00:00:00:02", "127.0.0.12"));
            second.Add(Units.Make<PhoneUnit>("00:00:00:00:00:03", "127.0.0.13"));

            // The unit is read from XML with two button units, ids 8 and 0, so it has buttons to
            // hand out; button 2 then goes to the first apartment and button 0 to a new guard.
            fdu = Units.Read<FrontDoorUnit>("<FrontDoorUnit Mac=\"00:00:00:00:00:04\" IP=\"127.0.0.14\" type=\"Primary\">" +
                "<buttonUnits><ButtonUnit id=\"8\"/><ButtonUnit id=\"0\"/></buttonUnits></FrontDoorUnit>");
            compound.addFrontDoor().Add(fdu);
            fdu.Root = compound;
            fdu.assignButtons(2, first);
            fdu.assignButtons(0, compound.addGuard());
            compound.Guards[0].Add(Units.Make<GuardUnit>("00:00:00:00:00:05", "127.0.0.15"));

            CameraUnit camera = Units.Make<CameraUnit>("00:00:00:00:00:06", "127.0.0.16");
            building.addCameras().Add(camera);
            // The camera is listed under the building and also linked to the apartment; after
            // reopening, both places must hold the same object.
            first.AddCamera(camera);
            RelayUnit relay = Units.Make<RelayUnit>("00:00:00:00:00:07", "127.0.0.17");
            compound.addRelays().Add(relay);
            first.AddRelay(relay);
            return compound;
        }

        [Fact]
        public void SavedCompoundReopensAsTheSameTree()
        {
            FrontDoorUnit fdu;
            Compound compound = BuildCompound(out fdu);
            string file = Path.GetTempFileName();
            compound.Save(file);

            Compound read = Compound.Create(file);

            Apartment apartment = read[0][0][0];
            Assert.Equal(new[] { "Anna", "Rossi" }, new[] { apartment.ResidentFirstName, apartment.ResidentLastName });
            Assert.Equal(new[] { "ApartmentUnit", "MasterChorus" }, apartment.Select(u => u.GetType().Name));
            Assert.Equal("127.0.0.12", apartment[1].IP);
            // Looking a unit up by its MAC must return the very instance held in the apartment.
            Assert.Same(apartment[0], read.GetObjectByName("00:00:00:00:00:01"));
            Assert.Same(read[0][0], apartment.Floor);
            Assert.Equal("PU", read[0][0][1][0].Type);
            FrontDoorUnit readFdu = read.FrontDoors[0][0];
            Assert.Equal("Primary", readFdu.FduType);
            Assert.Equal(2, readFdu.GetApartmentButton(apartment));
            Assert.Equal(0, readFdu.GetApartmentButton(read.Guards[0]));
            Assert.Equal("00:00:00:00:00:05", read.Guards[0][0].Mac);
            Assert.Same(read[0].Cameras[0][0], apartment.UnitAtIndex(typeof(CameraUnit), 0));
            Assert.Same(read.Relays[0][0], apartment.UnitAtIndex(typeof(RelayUnit), 0));
        }

        [Fact]
        public void AddressBookButtonsKeepOneEntryPerApartment()
        {
            Compound compound = new Compound();
            Apartment first = Units.NewApartment(compound);
            Apartment second = compound[0].AddNewApartment(compound[0][0]), third = compound[0].AddNewApartment(compound[0][0]);
            FrontDoorUnit fdu = Units.Read<FrontDoorUnit>("<FrontDoorUnit Mac=\"00:00:00:00:00:08\" IP=\"127.0.0.18\">" +
                "<buttonUnits><ButtonUnit id=\"Addressbook\"/></buttonUnits></FrontDoorUnit>");
            compound.addFrontDoor().Add(fdu);
            fdu.Root = compound;
            foreach (Apartment apartment in new[] { first, second, third })
                fdu.assignButtons(-1, apartment);

            // After the first apartment's entry is removed, it reports -1, the other two keep
            // buttons 2 and 3 instead of moving down, and the count is two.
            fdu.unassignButton(first.UniqueID);
            Assert.Equal(new[] { -1, 2, 3 }, new[] { first, second, third }.Select(fdu.GetApartmentButton));
            Assert.Equal(2, fdu.ButtonsCount);

            // The front door unit's reply to the buttons upload lists the same two apartments.
            byte[] reply = System.Text.Encoding.ASCII.GetBytes("0:XML:<product><get response=\"1\"><FDUMainHandler><buttons>" +
                "<button num=\"2\" building=\"0\" floor=\"0\" apartment_num=\"1\"/><button num=\"3\" building=\"0\" floor=\"0\" apartment_num=\"2\"/>" +
                "</buttons></FDUMainHandler></get></product>|");
            // A reply frame listing buttons 2 and 3 for apartment_num 1 and 2 of building 0, floor
            // 0 must match the existing entries rather than add new ones, so the count stays at
            // two and the mapping is unchanged.
            fdu.parseTCPMessage(reply, reply.Length, null);
            Assert.Equal(2, fdu.ButtonsCount);
            Assert.Equal(new[] { -1, 2, 3 }, new[] { first, second, third }.Select(fdu.GetApartmentButton));
        }

        [Fact]
        public void RemovedApartmentLeavesItsFloorAndFrontDoorButton()
        {
            FrontDoorUnit fdu;
            Compound compound = BuildCompound(out fdu);
            Apartment apartment = compound[0][0][0];

            Assert.True(compound.RemoveObject(apartment));

            Assert.DoesNotContain(apartment, compound[0][0]);
            // Removing the apartment puts its button 2 back among the available buttons and
            // disconnects the apartment from the front door unit.
            Assert.Contains(2, fdu.getAvailableButtons());
            Assert.False(fdu.isApartmentConnected(apartment));
        }
    }
}
