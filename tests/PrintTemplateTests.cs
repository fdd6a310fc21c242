/*
 * Builds a compound with one apartment unit and one front door unit and saves it as a project
 * file. It then runs the English XSL print template over that file and checks the resulting page
 * for the building, apartment and resident lines and for one MAC and IP line per unit.
 */
using System.IO;
using System.Xml.Xsl;
using DigitalIntercomLib;
using DigitalIntercomLib.Units;
using Xunit;

namespace Tests
{
    public class PrintTemplateTests
    {
        [Fact]
        public void EnglishTemplateTurnsASavedProjectIntoAPage()
        {
            Compound compound = new Compound();
            Apartment apartment = Units.NewApartment(compound);
            apartment.ResidentLastName = "Rossi";
            apartment.Add(Units.Make<ApartmentUnit>("02:00:00:00:05:01", "127.0.0.61"));
            compound.addFrontDoor().Add(Units.Make<FrontDoorUnit>("02:00:00:00:05:02", "127.0.0.62"));
            string project = Path.GetTempFileName(), page = Path.GetTempFileName();
            compound.Save(project);

            XslCompiledTransform transform = new XslCompiledTransform();
            // The template is loaded from the test run's base directory, so the test depends on
            // the .xsl file being present next to the test assembly.
            transform.Load(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "PrintTemplateEnglish.xsl"));
            transform.Transform(project, page);

            string html = File.ReadAllText(page);
            // Neither Building1 nor Apartment1 is set in this test, so these are the labels the
            // compound and the apartment get without being named.
            Assert.Contains("<h2>Building1</h2>", html);
            Assert.Contains("<td>Apartment1</td>", html);
            Assert.Contains(" Rossi</td>", html);
            Assert.Contains("AU MAC 02:00:00:00:05:01 IP 127.0.0.61", html);
            Assert.Contains("FDU MAC 02:00:00:00:05:02 IP 127.0.0.62", html);
        }
    }
}
