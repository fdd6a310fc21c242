/*
 * Configures a guard unit with every front-door, camera and relay unit and every apartment in the
 * compound. DownloadConfigurationImpl walks the tree from Root. It handles the compound-level
 * groups first, then for each building its groups followed by the apartments on each floor. Before
 * each unit is sent, its Name is set to its group's Label, so the walk changes the units it
 * visits.
 */
namespace DigitalIntercomLib.Units
{
    using System.Xml;

    using Pelledor.BoardsManager;

    public class GuardUnit : CallableUnit
    {

        /// <summary>
        /// Passes GU to the base, while the other two constructors set Type after the base
        /// constructor runs.
        /// </summary>
        public GuardUnit()
            : base("GU")
        {
        }

        public GuardUnit(RemotableIPBoard board)
            : base(board)
        {
            Type = "GU";
        }

        public GuardUnit(string ip)
            : base(ip)
        {
            Type = "GU";
        }

        protected override void ResetConfigurationImpl()
        {
            base.ResetConfigurationImpl();
        }

        protected override void DownloadConfigurationImpl()
        {
            Compound compound = Root;
            AddCompoundContainerUnits(compound);
            // Apartment ids run across the whole compound, not per building. Three apartments in
            // the first building get 0 to 2, and the next building starts at 3.
            int idCounter = 0;
            foreach (Building building in compound)
            {
                this.AddBuildingContainerUnits(building);
                foreach (Floor floor in building)
                {
                    foreach (Apartment apartment in floor)
                    {
                        this.SendApartmentXmlCommand(idCounter++, apartment);
                    }
                }
            }
        }

        /// <summary>
        /// Sends each compound-level front-door unit, then each camera unit, then each relay unit,
        /// each named after its group's label.
        /// </summary>
        private void AddCompoundContainerUnits(Compound compound)
        {
            foreach (FrontDoor fd in compound.FrontDoors)
            {
                foreach (FrontDoorUnit fdu in fd)
                {
                    fdu.Name = fd.Label;
                    SendFduXmlCommad(fdu);
                }
            }

            foreach (Cameras pc in compound.Cameras)
            {
                foreach (CameraUnit pcu in pc)
                {
                    pcu.Name = pc.Label;
                    SendCameraXmlCommad(pcu);
                }
            }

            foreach (Relays pr in compound.Relays)
            {
                foreach (RelayUnit pru in pr)
                {
                    pru.Name = pr.Label;
                    SendRelayXmlCommand(pru);
                }
            }
        }

        /// <summary>
        /// Repeats the steps of AddCompoundContainerUnits for one building's groups.
        /// </summary>
        private void AddBuildingContainerUnits(Building building)
        {
            foreach (FrontDoor fd in building.FrontDoors)
            {
                foreach (FrontDoorUnit fdu in fd)
                {
                    fdu.Name = fd.Label;
                    SendFduXmlCommad(fdu);
                }
            }

            foreach (Cameras pc in building.Cameras)
            {
                foreach (CameraUnit pcu in pc)
                {
                    pcu.Name = pc.Label;
                    SendCameraXmlCommad(pcu);
                }
            }

            foreach (Relays pr in building.Relays)
            {
                foreach (RelayUnit pru in pr)
                {
                    pru.Name = pr.Label;
                    SendRelayXmlCommand(pru);
                }
            }
        }

        public override void ReadFromXMLNode(XmlNode node)
        {
            base.ReadFromXMLNode(node);
            XmlNode cfgNode = node;
            // Unwraps a get response to reach the configuration element.
            if (cfgNode.Name == "get")
                cfgNode = cfgNode.FirstChild;
            foreach (XmlNode xmlNode in cfgNode.ChildNodes)
            {
                switch (xmlNode.Name)
                {

                }
            }
        }
  
    }
}
