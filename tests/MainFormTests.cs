/*
 * Tests that drive the configurator's main form. Each test runs inside Window.Run and builds a
 * project by calling the tree's menu and drag handlers by name. It feeds those handlers hand-made
 * drag, label-edit and key events, then checks both the controls and the Compound model behind
 * them. AddApartment and ShowFrontDoorButtons build the shared starting trees, and Drag turns a
 * control rectangle into the screen point that a drop handler reads.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DigitalIntercomLib;
using DigitalIntercomLib.Units;
using Pelledor.CSharpCommon;
using VideoEntryPhoneConfigurator;
using Xunit;

namespace Tests
{
    public class MainFormTests
    {
        /// <summary>
        /// New project, then Building, Floor and Apartment from the tree's menus, each on the node
        /// selected before.
        /// </summary>
        static TreeNode AddApartment(MainForm f)
        {
            // The selection moves to the new building and then to the new floor before each next
            // menu call, so the project tree ends as Building1, then Floor1, then Apartment1.
            TreeView tree = f.Get<TreeView>("compoundTreeView");
            f.NewProject();
            f.Call("buildingToolStripMenuItem_Click", null, EventArgs.Empty);
            tree.SelectedNode = tree.Nodes[0];
            f.Call("floorToolStripMenuItem_Click", null, EventArgs.Empty);
            tree.SelectedNode = tree.Nodes[0].Nodes[0];
            f.Call("apartmentToolStripMenuItem_Click", null, EventArgs.Empty);
            // Expanding the tree makes the apartment node visible, so its Bounds are a real
            // rectangle for DragTo; a hidden node's bounds are empty.
            tree.ExpandAll();
            return tree.Nodes[0].Nodes[0].Nodes[0];
        }

        /// <summary>
        /// Adds a front door to the project, drops a found front door unit (mac, ip) onto it and
        /// shows its buttons.
        /// </summary>
        static FrontDoorUnit ShowFrontDoorButtons(MainForm f, string mac, string ip)
        {
            TreeView tree = f.Get<TreeView>("compoundTreeView");
            f.Call("addMainFrontDoor_Click", null, EventArgs.Empty);
            // The front door is Nodes[1] because the callers have already made a building, which
            // stays at Nodes[0].
            TreeNode frontDoorNode = tree.Nodes[1];
            // The found list is emptied so the unit added next is Items[0].
            f.Get<ListView>("fdusListView").Items.Clear();
            f.addFoundBoard(Units.Read<FrontDoorUnit>("<FrontDoorUnit Mac=\"" + mac + "\" IP=\"" + ip + "\">" +
                "<buttonUnits><ButtonUnit id=\"0\"/></buttonUnits></FrontDoorUnit>"));
            // Dropping the found item on the front door node places the unit there;
            // double-clicking that unit's node then fills the buttons list that the callers read.
            f.Call("apartmentsTreeView_DragDrop", tree, DragTo(frontDoorNode, f.Get<ListView>("fdusListView").Items[0]));
            tree.SelectedNode = frontDoorNode.Nodes[0];
            f.Call("compoundTreeView_NodeMouseDoubleClick", null, null);
            return (FrontDoorUnit)frontDoorNode.Nodes[0].Tag;
        }

        static DragEventArgs DragTo(TreeNode node, object data)
        {
            return Drag(node.TreeView, node.Bounds, data);
        }

        static DragEventArgs Drag(Control target, Rectangle bounds, object data)
        {
            // DragEventArgs carries screen coordinates, so a point 2 pixels inside the target
            // rectangle is converted with PointToScreen; for example, bounds at (10, 40) give the
            // client point (12, 42) before conversion.
            Point p = target.PointToScreen(new Point(bounds.X + 2, bounds.Y + 2));
            // The event starts with key state 0, all effects allowed and Effect set to None, so
            // the value the tests read back from Effect is the one a DragOver handler chose.
            return new DragEventArgs(new DataObject(data), 0, p.X, p.Y, DragDropEffects.All, DragDropEffects.None);
        }

        [Fact]
        public void MenusBuildTheProjectTree()
        {
            Window.Run(f =>
            {
                TreeNode apartmentNode = AddApartment(f);
                f.Call("addGuardMenuItem_Click", null, EventArgs.Empty);

                Compound compound = f.Get<Compound>("compound");
                Assert.Same(compound[0][0][0], apartmentNode.Tag);
                Assert.Equal("Apartment1", apartmentNode.Text);
                // The guard becomes a second root node beside the building, tagged with the
                // compound's first guard.
                Assert.Equal(new[] { "Building1", "Guard" }, new[] { f.Get<TreeView>("compoundTreeView").Nodes[0].Text, f.Get<TreeView>("compoundTreeView").Nodes[1].Text });
                Assert.Same(compound.Guards[0], f.Get<TreeView>("compoundTreeView").Nodes[1].Tag);
                Assert.True(f.Get<ToolStripMenuItem>("saveProjectMenuItem").Enabled);
            });
        }

        [Fact]
        public void RenameAndRemoveChangeTheModel()
        {
            Window.Run(f =>
            {
                TreeNode apartmentNode = AddApartment(f);
                TreeView tree = f.Get<TreeView>("compoundTreeView");
                Compound compound = f.Get<Compound>("compound");

                // The new label arrives in the event args, as after an in-place edit of the
                // building node, and the model's Label must follow it.
                f.Call("apartmentsTreeView_AfterLabelEdit", tree, new NodeLabelEditEventArgs(tree.Nodes[0], "North"));
                tree.SelectedNode = apartmentNode;
                // Remove acts on the selected node, here the apartment; the floor in the model and
                // the floor node must both end up empty.
                f.Call("removeMenuItem_Click", null, EventArgs.Empty);

                Assert.Equal("North", compound[0].Label);
                Assert.Empty(compound[0][0]);
                Assert.Empty(tree.Nodes[0].Nodes[0].Nodes);
            });
        }

        [Fact]
        public void DoubleClickedApartmentFillsItsTab()
        {
            Window.Run(f =>
            {
                TreeNode apartmentNode = AddApartment(f);
                Apartment apartment = (Apartment)apartmentNode.Tag;
                apartment.ResidentFirstName = "Anna";
                apartment.Add(Units.Make<ApartmentUnit>("02:00:00:00:01:01", "127.0.0.21"));
                f.Get<TreeView>("compoundTreeView").SelectedNode = apartmentNode;

                // The handler is called with a null sender and null args and works from the
                // selected node.
                f.Call("compoundTreeView_NodeMouseDoubleClick", null, null);

                Assert.Same(f.Get<TabPage>("apartmentTabPage"), f.Get<TabControl>("configTabs").SelectedTab);
                Assert.Equal("Apartment1", f.Get<Label>("apartmentLabel").Text);
                Assert.Equal("Floor1", f.Get<Label>("floorLabel").Text);
                Assert.Equal("Anna", f.Get<TextBox>("residentFirstNameTextBox").Text);
                // Sub-item 1 of the inside intercom row shows the unit's MAC.
                Assert.Equal("02:00:00:00:01:01", f.Get<ListView>("insideIntercomListview").Items[0].SubItems[1].Text);
            });
        }

        [Fact]
        public void FoundUnitsDropOnlyWhereTheRulesAllow()
        {
            Window.Run(f =>
            {
                TreeNode apartmentNode = AddApartment(f);
                ListView found = f.Get<ListView>("ausListview");
                found.Items.Clear();
                for (int i = 1; i <= 5; i++)
                    f.addFoundBoard(Units.Make<ApartmentUnit>("02:00:00:00:02:0" + i, "127.0.0.3" + i));

                for (int i = 0; i < 4; i++)
                {
                    // Items[0] is used on every pass, because each accepted drop takes the unit
                    // out of the found list.
                    DragEventArgs drag = DragTo(apartmentNode, found.Items[0]);
                    f.Call("apartmentsTreeView_DragOver", f.Get<TreeView>("compoundTreeView"), drag);
                    Assert.Equal(DragDropEffects.Move, drag.Effect);
                    f.Call("apartmentsTreeView_DragDrop", f.Get<TreeView>("compoundTreeView"), drag);
                }
                // A fifth drag over an apartment that already holds four units must be refused
                // with None, and the last unit stays in the found list.
                DragEventArgs fifth = DragTo(apartmentNode, found.Items[0]);
                f.Call("apartmentsTreeView_DragOver", f.Get<TreeView>("compoundTreeView"), fifth);

                Assert.Equal(DragDropEffects.None, fifth.Effect);
                Assert.Equal(4, ((Apartment)apartmentNode.Tag).Count);
                Assert.Equal(4, apartmentNode.Nodes.Count);
                Assert.Single(found.Items);
            });
        }

        [Fact]
        public void ResidentNamesKeepTheirLengthAndCharacterRules()
        {
            Window.Run(f =>
            {
                TreeNode apartmentNode = AddApartment(f);
                f.Get<TreeView>("compoundTreeView").SelectedNode = apartmentNode;
                f.Call("compoundTreeView_NodeMouseDoubleClick", null, null);
                TextBox first = f.Get<TextBox>("residentFirstNameTextBox"), last = f.Get<TextBox>("residentLastNameTextBox");

                // The ten characters fit the box and must reach the model unchanged; ten is also
                // the MaxLength asserted for the last name box.
                first.Text = "Alessandra";
                // The key handler must block '<' and let an accented letter through.
                KeyPressEventArgs refused = new KeyPressEventArgs('<'), allowed = new KeyPressEventArgs('é');
                f.Call("residentNameTextBox_KeyPress", first, refused);
                f.Call("residentNameTextBox_KeyPress", first, allowed);

                Assert.Equal("Alessandra", ((Apartment)apartmentNode.Tag).ResidentFirstName);
                Assert.Equal(10, last.MaxLength);
                Assert.True(refused.Handled);
                Assert.False(allowed.Handled);
            });
        }
    
        [Fact]
        public void ApartmentTakesOneFrontDoorButton()
        {
            Window.Run(f =>
            {
                TreeNode apartmentNode = AddApartment(f);
                FrontDoorUnit fdu = ShowFrontDoorButtons(f, "02:00:00:00:03:01", "127.0.0.41");
                ListView buttons = f.Get<ListView>("fduButtonsListView");

                // The first listed button is number 2, as the GetApartmentButton assertion shows;
                // dragging the apartment node onto that button copies the apartment there.
                DragEventArgs toFirst = Drag(buttons, buttons.Items[0].Bounds, apartmentNode);
                f.Call("fduButtonsListView_DragOver", buttons, toFirst);
                f.Call("fduButtonsListView_DragDrop", buttons, toFirst);
                // A second button for the same apartment is refused during DragOver, so no drop
                // follows.
                DragEventArgs toSecond = Drag(buttons, buttons.Items[1].Bounds, apartmentNode);
                f.Call("fduButtonsListView_DragOver", buttons, toSecond);

                Assert.Equal(DragDropEffects.Copy, toFirst.Effect);
                Assert.Equal(DragDropEffects.None, toSecond.Effect);
                Assert.Equal(2, fdu.GetApartmentButton((Apartment)apartmentNode.Tag));
                // Sub-item 2 of the button row shows the label of the assigned apartment.
                Assert.Equal("Apartment1", buttons.Items[0].SubItems[2].Text);
            });
        }

        [Fact]
        public void BuildingTakesOneFrontDoorButtonPerApartment()
        {
            Window.Run(f =>
            {
                TreeNode apartmentNode = AddApartment(f);
                TreeView tree = f.Get<TreeView>("compoundTreeView");
                Building building = (Building)tree.Nodes[0].Tag;
                // A second floor gets two apartments, so the building holds four: two on Floor1
                // and two on upper.
                Floor upper = new Floor();
                building.addFloor(upper);
                Apartment[] apartments = { (Apartment)apartmentNode.Tag, building.AddNewApartment(building[0]), building.AddNewApartment(upper), building.AddNewApartment(upper) };
                FrontDoorUnit fdu = ShowFrontDoorButtons(f, "02:00:00:00:03:02", "127.0.0.42");
                ListView buttons = f.Get<ListView>("fduButtonsListView");

                // From the last button the building's apartments would run past the buttons.
                DragEventArgs toLast = Drag(buttons, buttons.Items[3].Bounds, tree.Nodes[0]);
                f.Call("fduButtonsListView_DragOver", buttons, toLast);
                // From the first button the four apartments take consecutive buttons, Floor1's two
                // first and then upper's two, giving 2 to 5 in the array's order.
                DragEventArgs toFirst = Drag(buttons, buttons.Items[0].Bounds, tree.Nodes[0]);
                f.Call("fduButtonsListView_DragOver", buttons, toFirst);
                f.Call("fduButtonsListView_DragDrop", buttons, toFirst);

                Assert.Equal(DragDropEffects.None, toLast.Effect);
                Assert.Equal(DragDropEffects.Copy, toFirst.Effect);
                Assert.Equal(new[] { 2, 3, 4, 5 }, apartments.Select(fdu.GetApartmentButton));
            });
        }

        [Fact]
        public void ApartmentListsTakeOnlyTheirKindOfUnit()
        {
            Window.Run(f =>
            {
                TreeNode apartmentNode = AddApartment(f);
                TreeView tree = f.Get<TreeView>("compoundTreeView");
                tree.SelectedNode = apartmentNode;
                f.Call("compoundTreeView_NodeMouseDoubleClick", null, null);
                // A camera group is added as root node 1 and the found camera is dropped on it, so
                // the apartment can then take a camera that is already in the tree.
                f.Call("addCamerasMenuItem_Click", null, EventArgs.Empty);
                f.Get<ListView>("camsListView").Items.Clear();
                f.addFoundBoard(Units.Make<CameraUnit>("02:00:00:00:04:01", "127.0.0.51"));
                f.Call("apartmentsTreeView_DragDrop", tree, DragTo(tree.Nodes[1], f.Get<ListView>("camsListView").Items[0]));
                TreeNode cameraNode = tree.Nodes[1].Nodes[0];
                ListView cameras = f.Get<ListView>("apartmentCamerasListView"), relays = f.Get<ListView>("apartmentRelaysListView");

                // The same camera node is dragged over both apartment lists: the cameras list must
                // accept it with Move, and the relays list must refuse it.
                DragEventArgs toCameras = Drag(cameras, cameras.ClientRectangle, cameraNode), toRelays = Drag(relays, relays.ClientRectangle, cameraNode);
                f.Call("apartmentCamerasListView_DragOver", cameras, toCameras);
                f.Call("apartmentRelaysListView_DragOver", relays, toRelays);
                f.Call("apartmentCamerasListView_DragDrop", cameras, toCameras);

                Assert.Equal(DragDropEffects.Move, toCameras.Effect);
                Assert.Equal(DragDropEffects.None, toRelays.Effect);
                // After the drop the apartment references the very camera object held under the
                // camera node.
                Assert.Same(cameraNode.Tag, ((Apartment)apartmentNode.Tag).UnitAtIndex(typeof(CameraUnit), 0));
                Assert.Equal("02:00:00:00:04:01", cameras.Items[0].SubItems[1].Text);
            });
        }
    
        [Fact]
        public void LanguageMenuSwitchesTheStringsAndSavesTheChoice()
        {
            Window.Run(f =>
            {
                LanguageManager lm = Singleton<LanguageManager>.Instance;
                // The settings object is fetched by reflection, by type name from the form's
                // assembly, through its Default property.
                ApplicationSettingsBase settings = (ApplicationSettingsBase)typeof(MainForm).Assembly
                    .GetType("VideoEntryPhoneConfigurator.Properties.Settings").GetProperty("Default").GetValue(null);
                try
                {
                    f.Call("langugeMenuItem_Clicked", f.Get<ToolStripMenuItem>("italianToolStripMenuItem"), EventArgs.Empty);
                    // Reload rereads the stored settings, so the Language check sees the saved
                    // choice rather than an in-memory value.
                    settings.Reload();

                    Assert.Equal("Piano", lm["Floor"]);
                    Assert.Equal(Language.Italian, settings["Language"]);
                    Assert.True(f.Get<ToolStripMenuItem>("italianToolStripMenuItem").Checked);
                    Assert.Equal("&Impostazioni", f.Get<ToolStripMenuItem>("settinToolStripMenuItem").Text);
                }
                finally
                {
                    // Switching back in finally leaves English strings and the English setting for
                    // the tests that follow, even if an assertion fails.
                    f.Call("langugeMenuItem_Clicked", f.Get<ToolStripMenuItem>("englishToolStripMenuItem"), EventArgs.Empty);
                }
                // The shared LanguageManager instance must follow the switch back to English.
                Assert.Equal("Floor", lm["Floor"]);
            });
        }
    }
}
