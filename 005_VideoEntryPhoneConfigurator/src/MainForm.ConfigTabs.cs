/*
 * Implements the configurator's unit discovery, the drag-and-drop editing of the compound tree,
 * and the detail panels on the configuration tabs. A search started by SearchUnits reports each
 * unit back through addFoundBoard, which may be called from another thread, and through the
 * progress members of IProgress. Tree nodes carry model objects in their Tag, so drop targets
 * decide what they accept by the exact runtime type of that Tag. Several methods share the fields
 * currentFDU, currentApartment, currentAU and currentCU, and the update methods read them without
 * setting them. Dropping or editing changes the model first, then rebuilds the affected list view
 * from it.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Pelledor.CSharpCommon;
using DigitalIntercomLib;
using DigitalIntercomLib.Units;

namespace VideoEntryPhoneConfigurator {
    public partial class MainForm : Form, Pelledor.CSharpCommon.IProgress, IMultiLanguageForm  {

        /// <summary>
        /// Clears all four unit lists, then starts the search chosen by
        /// searchBoardsChoiceComboBoxIndex: 0 finds only units that are not yet in the compound, 1
        /// finds all units, 2 finds one unit by the MAC typed in the combo box, 3 finds apartment
        /// units, and 4 to 6 find units by type code. Found units come back later through
        /// addFoundBoard.
        /// </summary>
        private void SearchUnits() {
            //tell the tree where to search for the units
            ausListview.Items.Clear();
            fdusListView.Items.Clear();
            camsListView.Items.Clear();
            relayUnitslistView.Items.Clear();
            
            try {
                // Defaults to showing every unit; only choice 0 turns this off, so addFoundBoard
                // then drops units that already exist in the compound.
                displayAllUnits = true;
                progressLabel.Text = lm["searchingUnit"];
                if (searchBoardsChoiceComboBoxIndex == 0) {
                    displayAllUnits = false;
                    unitsFactory.Search(this);
                } else if (searchBoardsChoiceComboBoxIndex == 1) {
                    unitsFactory.Search(this);
                } else if (searchBoardsChoiceComboBoxIndex == 2) {
                    // Accepts six two-digit hex pairs, separated by ':' or '-' and in any case,
                    // e.g. "00-1a-2B-3C-4D-5E".
                    Regex r = new Regex(@"^([0-9A-F]{2}[:-]){5}([0-9A-F]{2})$", RegexOptions.IgnoreCase);
                    if (r.IsMatch(searchBoardsChoiceComboBox.Text)) {
                        // Dashes are changed to colons before the search, so "00-1A-2B-3C-4D-5E"
                        // is sent as "00:1A:2B:3C:4D:5E".
                        unitsFactory.SearchByMac(this, searchBoardsChoiceComboBox.Text.Replace("-", ":"));
                    } else {
                        MessageBox.Show("Invalid MAC Specifed" + searchBoardsChoiceComboBox.Text,
                                    "Unit Search", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // No search was started, so the progress display is reset here directly.
                        OnProcessDone();
                    }
                } else if (searchBoardsChoiceComboBoxIndex == 3) {
                    unitsFactory.SearchAUs(this);
                } else if (searchBoardsChoiceComboBoxIndex == 4) {
                    unitsFactory.SearchByType(this, "FDU");
                } else if (searchBoardsChoiceComboBoxIndex == 5) {
                    unitsFactory.SearchByType(this, "CU");
                } else if (searchBoardsChoiceComboBoxIndex == 6) {
                    unitsFactory.SearchByType(this, "REU");
                }

            } catch (Exception ex) {
                MessageBox.Show("Unit Search Failed:\n" + ex.Message, "Unit Search",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Adds one found unit to the list view that matches its type. It numbers the row one past
        /// that list's current count, so rows read 1, 2, 3 in the order they arrive.
        /// </summary>
        public void addFoundBoard(DigitalIntercomUnit unitFound) {
            if (this.InvokeRequired) {
                UnitFoundDelegate del = new UnitFoundDelegate(addFoundBoard);
                // BeginInvoke queues the call on the UI thread and returns at once, so the search
                // thread is not blocked. The re-entered call then takes the else branch.
                BeginInvoke(del, unitFound);

            } else {
                ListViewItem lvi = null;
                string unitNumberStr = "";
                ListView lv = null;
                //check if already exists, and display according to global filtering setting (show in gray)
                bool exists = compound != null && compound.GetObjectByName(unitFound.Mac) != null;
                // if the board exists and we are in search for unconfigured boards, return.
                if (exists && !displayAllUnits) return;
                // The checks below compare exact types, so a unit of any type not listed gets no
                // list view and is silently dropped.
                Type t = unitFound.GetType();

                //put in the right list view
                if (t == typeof(ApartmentUnit) || t == typeof(MasterChorus) ||
                    t == typeof(PhoneUnit) || t == typeof(HandFreeUnit) ||
                    t == typeof(GuardUnit)) {
                    unitNumberStr = (ausListview.Items.Count + 1).ToString();
                    lv = ausListview;
                } else if (t == typeof(FrontDoorUnit)) {
                    unitNumberStr = (fdusListView.Items.Count + 1).ToString();
                    lv = fdusListView;
                } else if (t == typeof(CameraUnit)) {
                    unitNumberStr = (camsListView.Items.Count + 1).ToString();
                    lv = camsListView;
                }else if(t == typeof(RelayUnit)){
                    unitNumberStr = (relayUnitslistView.Items.Count+1).ToString();
                    lv = relayUnitslistView;
                }
                if (lv != null) {
                    lvi = lv.Items.Add(unitNumberStr);
                    // Units already in the compound stay visible but greyed out, which only
                    // happens when all units are shown.
                    if (exists) lvi.ForeColor = System.Drawing.Color.Gray;
                    lvi.SubItems.Add(unitFound.Mac);
                    lvi.SubItems.Add(lm[unitFound.Type]);
                    // The row's Tag keeps the unit object, so later handlers can reach the model
                    // from the row.
                    lvi.Tag = unitFound;
                }
            }
        }

        /// <summary>
        /// Resets the progress label and bar; SearchUnits also calls it when the MAC entered is
        /// invalid.
        /// </summary>
        public void OnProcessDone() {
            progressLabel.Text = "";
            progressBar.Value = 0;
        }

        #region Pelledor.CSharpCommon.IProgress Members

        /// <summary>
        /// Progress value for IProgress, used by long-running operations such as searches and
        /// downloads.
        /// </summary>
        public int Value {
            get {
                return progressBar.Value;
            }
            set {
                // Processes pending window messages on each update, so the form keeps repainting
                // while the caller works on the UI thread.
                Application.DoEvents();
                // Clamps values above the maximum, e.g. with Max 100 a value of 150 sets the bar
                // to 100.
                if (value < Max) progressBar.Value = value;
                else progressBar.Value = Max;
            }
        }

        /// <summary>
        /// Maximum of the progress bar; callers set it before reporting values, because Value is
        /// clamped against it.
        /// </summary>
        public int Max {
            get {
                return progressBar.Maximum;
            }
            set {
                progressBar.Maximum = value;
            }
        }

        #endregion

        /// <summary>
        /// Starts a drag from the compound tree only for nodes whose Tag is one of the listed
        /// types. Unit nodes are dragged as Move, to re-home a board, and apartment, floor,
        /// building and guard nodes as Copy, to assign front-door buttons.
        /// </summary>
        private void apartmentsTreeView_ItemDrag(object sender, ItemDragEventArgs e) {
            //user is about to drag something from tree. we need to allow only what we need
            TreeNode node = (TreeNode)e.Item;
            object item = node.Tag;
            // Nodes without a model object, such as plain group nodes, cannot be dragged.
            if (item == null) return;
            Type itemType = item.GetType();
            if (itemType == typeof(FrontDoorUnit) || itemType == typeof(ApartmentUnit) ||
                itemType == typeof(PhoneUnit) || itemType == typeof(HandFreeUnit) ||
                itemType == typeof(CameraUnit) || itemType == typeof(RelayUnit)) {
                //move boards in the tree
                compoundTreeView.DoDragDrop(e.Item, DragDropEffects.Move);
            } else if (item.GetType() == typeof(Apartment) || item.GetType() == typeof(Floor) || item.GetType() == typeof(Building) || item.GetType() == typeof(Guard)) {
                //copy buttons of the front door
                compoundTreeView.DoDragDrop(e.Item, DragDropEffects.Copy);
            }
        }


        private void fdusListView_DragOver(object sender, DragEventArgs e) {
            //when user is about to drag an item over the list view: display only fdus to be able to move
            chageEventEffect(sender, e, typeof(FrontDoorUnit));
        }

        private void ausListview_DragOver(object sender, DragEventArgs e) {
            chageEventEffect(sender, e, typeof(ApartmentUnit));
        }

        private void camsListView_DragOver(object sender, DragEventArgs e) {
            chageEventEffect(sender, e, typeof(CameraUnit));
        }

        /// <summary>
        /// Lets the drop go ahead only when the dragged node's Tag is exactly type t; a derived
        /// type does not match because the check is type equality, not assignability.
        /// </summary>
        private void chageEventEffect(object sender, DragEventArgs e, Type t) {
            // Data that is not a TreeNode gives null, and the effect is left unchanged.
            TreeNode draggedNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
            if (draggedNode == null) return;
            if (draggedNode.Tag.GetType() == t) e.Effect = DragDropEffects.Move;
            else e.Effect = DragDropEffects.None;

        }

        /// <summary>
        /// Adds the dragged camera to the current apartment, then rebuilds the camera list from the
        /// model. The DragOver handler has already limited drops to CameraUnit nodes.
        /// </summary>
        private void apartmentCamerasListView_DragDrop(object sender, DragEventArgs e) {
            TreeNode draggedNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
            if (draggedNode == null) return;
            currentApartment.AddCamera((DigitalIntercomUnit)draggedNode.Tag);
            updateApartmentCameras();

        }

        /// <summary>
        /// Rebuilds the apartment camera list from currentApartment, numbering rows from 1 and
        /// keeping each camera in the row's Tag.
        /// </summary>
        private void updateApartmentCameras() {
            apartmentCamerasListView.Items.Clear();
            ListViewItem i;
            DigitalIntercomUnit cu;
            int cameras = currentApartment.UnitCount(typeof(CameraUnit));
            for (int c = 0; c < cameras; c++) {
                cu = (DigitalIntercomUnit)currentApartment.UnitAtIndex(typeof(CameraUnit), c);
                i = apartmentCamerasListView.Items.Add((c + 1).ToString());
                i.Tag = cu;
                i.SubItems.Add(cu.Mac);
            }
        }

        private void apartmentCamerasListView_DragOver(object sender, DragEventArgs e) {
            TreeNode draggedNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
            if (draggedNode == null) return;
            Type t = draggedNode.Tag.GetType();
            if (t == typeof(CameraUnit)) {
                e.Effect = DragDropEffects.Move;
            } else {
                e.Effect = DragDropEffects.None;
            }
        }

        private void apartmentFdusListView_DragOver(object sender, DragEventArgs e) {
            TreeNode draggedNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
            if (draggedNode == null) return;
            Type t = draggedNode.Tag.GetType();
            if (t == typeof(FrontDoorUnit)) {
                e.Effect = DragDropEffects.Move;
            } else {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Accepts a container only when the cursor is over an existing button row and the FDU
        /// reports that button as available for it.
        /// </summary>
        private void fduButtonsListView_DragOver(object sender, DragEventArgs e) {
            TreeNode draggedNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
            if (draggedNode == null) return;

            Type t = draggedNode.Tag.GetType();
            // The drag event gives screen coordinates, and they must be converted to list
            // coordinates before hit-testing.
            Point p = this.fduButtonsListView.PointToClient(new Point(e.X, e.Y));
            ListViewItem i = this.fduButtonsListView.GetItemAt(p.X, p.Y);
            if (i == null) {
                e.Effect = DragDropEffects.None;
                return;
            }
            // In address-book mode buttons are not positional, so -1 is passed. Otherwise the row
            // text is the 1-based button number, e.g. row "3" gives index 2.
            int idx = currentFDU.ConnectedUnits == FduUnits_E.AddressBook ? -1 :int.Parse(i.Text) - 1;
            // Apartment and Guard go through the ICallableUnitsContainer overload of
            // isButtonAvailable, while Floor and Building use their own overloads.
            if ((t == typeof(Apartment) && currentFDU.isButtonAvailable((ICallableUnitsContainer)draggedNode.Tag, idx)) ||
                (t == typeof(Floor) && currentFDU.isButtonAvailable((Floor)draggedNode.Tag, idx)) ||
                (t == typeof(Building) && currentFDU.isButtonAvailable((Building)draggedNode.Tag, idx)) ||
                (t == typeof(Guard) && currentFDU.isButtonAvailable((ICallableUnitsContainer)draggedNode.Tag, idx))) {
                e.Effect = DragDropEffects.Copy;
            } else {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Accepts only apartments other than the one being edited, so an apartment cannot be
        /// dropped onto itself.
        /// </summary>
        private void outsideApartmentListView_DragOver(object sender, DragEventArgs e) {
            TreeNode draggedNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
            if (draggedNode == null) return;
            if ((draggedNode.Tag.GetType() == typeof(Apartment)) &&
                ((Apartment)draggedNode.Tag) != currentApartment) {
                e.Effect = DragDropEffects.Copy;
            } else {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Moves a unit out of the tree back into the list it was dropped on. It adds the row
        /// first, then detaches the unit from its parent apartment in the model, then removes the
        /// tree node.
        /// </summary>
        private void unitListview_DragDrop(object sender, DragEventArgs e) {
            TreeNode draggedNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
            if (draggedNode == null) return;
            addBoardToListView((DigitalIntercomUnit)draggedNode.Tag, (ListView)sender);
            ((Apartment)draggedNode.Parent.Tag).Remove((ApartmentUnit)draggedNode.Tag);
            compoundTreeView.Nodes.Remove(draggedNode);
        }


        /// <summary>
        /// Assigns the dragged container to the button under the cursor. It uses the same index
        /// rule as the DragOver handler: -1 in address-book mode, otherwise the row number minus
        /// one.
        /// </summary>
        private void fduButtonsListView_DragDrop(object sender, DragEventArgs e) {
            TreeNode draggedNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
            if (draggedNode == null) return;
            Point p = this.fduButtonsListView.PointToClient(new Point(e.X, e.Y));
            ListViewItem i = this.fduButtonsListView.GetItemAt(p.X, p.Y);
            if (i == null) return;
            i.Tag = draggedNode.Tag;
            int idx = currentFDU.ConnectedUnits == FduUnits_E.AddressBook ? -1 : int.Parse(i.Text) - 1;
            currentFDU.assignButtons(idx, draggedNode.Tag);
            // Rebuilds the whole list from the FDU, so the Tag set above on the hit row is
            // replaced by the model's state.
            updateFduButtonsListView();
        }

        /// <summary>
        /// Links the dragged front-door unit to the current apartment and refreshes the FDU list,
        /// whose button column depends on that link.
        /// </summary>
        private void apartmentFdusListView_DragDrop(object sender, DragEventArgs e) {
            TreeNode draggedNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
            if (draggedNode == null) return;
            currentApartment.AddFrontDoorUnit((FrontDoorUnit)draggedNode.Tag);
            updateApartmentFDUs();
        }

        /// <summary>
        /// Links the dragged relay unit to the current apartment, then rebuilds the relay list from
        /// the model.
        /// </summary>
        private void apartmentRelaysListView_DragDrop(object sender, DragEventArgs e) {
            TreeNode draggedNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
            if (draggedNode == null) return;
            currentApartment.AddRelay((RelayUnit)draggedNode.Tag);
            updateApartmentRelays();
        }


        private void apartmentRelaysListView_DragOver(object sender, DragEventArgs e) {
            TreeNode draggedNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
            if (draggedNode == null) return;
            Type t = draggedNode.Tag.GetType();
            if(t==typeof(RelayUnit)){
                e.Effect = DragDropEffects.Move;
            }else{
                e.Effect=DragDropEffects.None;
            }
        }

        /// <summary>
        /// Shows the current camera unit's IP and MAC, and does nothing when no camera is selected.
        /// </summary>
        private void updateCameraUnitDetails() {
            if (currentCU == null) return;
            cuIPAddressControl.Text = currentCU.IP;
            cuMacAddress.Text = currentCU.Mac;
        }


        /// <summary>
        /// Switches to the FDU buttons tab and shows the selected front-door unit. When the
        /// selected node is not an FDU, the previous currentFDU is kept, and nothing is shown if
        /// there is none.
        /// </summary>
        private void updateCurrentFduDetails() {
            configTabs.SelectedTab = fduButtonsTabPage;
            //selected tab should be on the fdu tab
            FrontDoorUnit fdu = compoundTreeView.SelectedNode.Tag as FrontDoorUnit;
            if (fdu != null) currentFDU = fdu;
            if (currentFDU == null) return;

            //update fdu basic info
            fduTypeLabel.Text = lm[currentFDU.FduType];
            fduMacLabel.Text = currentFDU.Mac;
            fduIPAdrsControl.Text = currentFDU.IP;
            fduFWVersionLabel.Text = currentFDU.Version;
            fduButtonsListView.Visible = true;

            //update the texts with the right information, and the controls to the relevant one
            if (currentFDU.ConnectedUnits == FduUnits_E.AddressBook) {
                fduUnitsLabel.Text = lm["AddressBook"];
                fduButtonsListView.Visible = true;
            } else {
                fduButtonsListView.Visible = true;
                string unitsStr = "";
                // ConnectedUnits is read as bit flags. Bits 0-7 each name a connected unit number,
                // and InternalButtons adds "Internal". E.g. a value of 5 (bits 0 and 2) gives
                // "0,2".
                int units = (int)currentFDU.ConnectedUnits;
                if (units != 0) {
                    if ((units & (int)FduUnits_E.InternalButtons) != 0)
                        unitsStr += lm["Internal"] + ",";
                    for (int i = 0; i < 8; i++) {
                        if ((units & (1 << i)) != 0)
                            unitsStr += i + ",";
                    }
                    // Each entry adds a trailing comma, and this removes the last one; the units
                    // value is not zero here, but the label is still set only when at least one
                    // entry was added.
                    fduUnitsLabel.Text = unitsStr.Substring(0, unitsStr.Length - 1);
                }else{
                    fduUnitsLabel.Text = lm["None"];
                }
        
            }
            
            // Refreshes the button rows, then highlights in the tree the apartments this FDU
            // calls.
            updateFduButtonsListView();
            markApartments(null);
        }

        /// <summary>
        /// Shows the selected apartment unit's details on the AU tab and makes its parent tree node
        /// the current apartment. This assumes an AU node always sits directly under its apartment
        /// node.
        /// </summary>
        private void updateCurrentAUDetails() {
            currentAU = compoundTreeView.SelectedNode.Tag as ApartmentUnit;
            if (currentAU == null) return;
            configTabs.SelectedTab = auTabPage;
            auIpAddressControl.Text = currentAU.IP;
            auMacLabel.Text = currentAU.Mac;
            auFWVersionLabel.Text = currentAU.Version;

            currentApartment = compoundTreeView.SelectedNode.Parent.Tag as Apartment;
            MasterChorus mc = currentAU as MasterChorus;
            // Only a MasterChorus has an internet gateway. A null gateway is shown as empty text,
            // and for other unit types the field keeps its previous text.
            if (mc != null) internetGatewayIPControl.Text = mc.InternetGatewayIP != null ? mc.InternetGatewayIP : "";
            updateCurrentApartmentDetails();
        }

        /// <summary>
        /// Refreshes every apartment panel from currentApartment, which must be set. The floor and
        /// building labels are reached through the apartment's Floor and Floor.Building links.
        /// </summary>
        private void updateCurrentApartmentDetails() {
            updateApartmentCameras();
            updateApartmentInsideUnits();
            updateApartmentFDUs();
            updateApartmentRelays();
            apartmentLabel.Text = currentApartment.Label;
            floorLabel.Text = currentApartment.Floor.Label;
            buildingLabel.Text = currentApartment.Floor.Building.Label;
            residentFirstNameTextBox.Enabled = true;
            residentLastNameTextBox.Enabled = true;
            residentFirstNameTextBox.Text = currentApartment.ResidentFirstName;
            residentLastNameTextBox.Text = currentApartment.ResidentLastName;
        }

        /// <summary>
        /// Lists the FDUs linked to the current apartment. The third column is the apartment's
        /// 1-based button on that FDU, e.g. button index 0 shows "1", or "*" when the FDU uses an
        /// address book.
        /// </summary>
        private void updateApartmentFDUs() {
            apartmentFdusListView.Items.Clear();
            ListViewItem lvi;
            int FDUs = currentApartment.UnitCount(typeof(FrontDoorUnit));
            for (int f = 0; f < FDUs; f++) {
                FrontDoorUnit fdu = (FrontDoorUnit)currentApartment.UnitAtIndex(typeof(FrontDoorUnit), f);
                lvi = apartmentFdusListView.Items.Add((f + 1).ToString());
                lvi.SubItems.Add(fdu.Mac);
                if (fdu.ConnectedUnits != FduUnits_E.AddressBook)
                    lvi.SubItems.Add((fdu.GetApartmentButton(currentApartment) + 1).ToString());
                else
                    lvi.SubItems.Add("*");
            }
        }

        private void updateApartmentRelays() {
            apartmentRelaysListView.Items.Clear();
            ListViewItem lvi;
            int relays = currentApartment.UnitCount(typeof(RelayUnit));
            for (int f = 0; f < relays; f++) {
                lvi = apartmentRelaysListView.Items.Add((f + 1).ToString());
                RelayUnit relay = (RelayUnit)currentApartment.UnitAtIndex(typeof(RelayUnit), f);
                lvi.Tag = relay;
                lvi.SubItems.Add(relay.Mac);
            }
        }

        /// <summary>
        /// Lists the intercom units inside the current apartment, in the apartment's own order,
        /// numbered from 1.
        /// </summary>
        private void updateApartmentInsideUnits() {
            insideIntercomListview.Items.Clear();
            ListViewItem lvi;
            for (int u = 0; u < currentApartment.Count; u++) {
                lvi = insideIntercomListview.Items.Add((u + 1).ToString());
                lvi.SubItems.Add(currentApartment[u].Mac);
            }
        }

        /// <summary>
        /// Rebuilds the FDU button list from currentFDU. In positional mode the first column is the
        /// 1-based button number, which the drag handlers parse back.
        /// </summary>
        private void updateFduButtonsListView() {
            if (currentFDU == null) return;
            fduButtonsListView.Items.Clear();
            ListViewItem lvi;
            if (currentFDU.ConnectedUnits != FduUnits_E.AddressBook) {
                for (int i = 0; i < currentFDU.ButtonsCount; i++) {
                    lvi = fduButtonsListView.Items.Add((currentFDU.getButtonByIdx(i) + 1).ToString());
                    Apartment apt = currentFDU.getContainerByIdx(i) as Apartment;
                    if (apt != null) {
                        // Apartment rows show building then apartment, while guard rows below get
                        // a single subitem.
                        lvi.SubItems.Add(apt.Floor.Building.ToString());
                        lvi.SubItems.Add(apt.ToString());
                        lvi.Tag = apt;
                    }
                    Guard guard = currentFDU.getContainerByIdx(i) as Guard;
                    if (guard != null) {
                        lvi.SubItems.Add(guard.ToString());
                        lvi.Tag = guard;
                    }
                }
            } else {
                for (int i = 0; i < currentFDU.ButtonsCount; i++) {
                    Apartment apt = currentFDU.getContainerByIdx(i) as Apartment;
                    if (apt != null) {
                        // In address-book mode rows are keyed by the apartment's address-book ID
                        // instead of a button position.
                        lvi = fduButtonsListView.Items.Add(apt.UniqueAddressBookButtonID.ToString());
                        lvi.SubItems.Add(apt.Floor.Building.ToString());
                        lvi.SubItems.Add(apt.ToString());
                        lvi.Tag = apt;
                    }
                    Guard guard = currentFDU.getContainerByIdx(i) as Guard;
                    if (guard != null) {
                        // Guards are listed with ID "0" in address-book mode.
                        lvi = fduButtonsListView.Items.Add("0");
                        lvi.SubItems.Add(guard.ToString());
                        lvi.Tag = guard;
                    }
                }
                // A final "*" row is always added. Dropping needs a row under the cursor, so this
                // row lets a container be dropped even when no button is assigned yet; in this
                // mode the row text is never parsed.
                lvi = fduButtonsListView.Items.Add("*");
            }
        }



        /// <summary>
        /// Resets the colour and font of apartment nodes and their direct children. It recurses
        /// only through non-apartment nodes, and null starts from every root.
        /// </summary>
        private void unmarkApartments(TreeNode node) {
            if (node == null) {
                foreach (TreeNode n in compoundTreeView.Nodes) {
                    unmarkApartments(n);
                }
            } else {
                Apartment a = node.Tag as Apartment;
                if (a != null) {
                    node.ForeColor = Color.Black;
                    node.NodeFont = null;
                    foreach (TreeNode n in node.Nodes) {
                        n.ForeColor = Color.Black;
                        n.NodeFont = null;
                    }
                } else {
                    foreach (TreeNode n in node.Nodes) {
                        unmarkApartments(n);
                    }
                }
            }
        }

        /// <summary>
        /// marks and mark buildings and floors that contain apartments connected to this fdu.
        /// </summary>
        /// <param name="node">node to mark. send null to mark all</param>
        /// <returns>if the container (building or a floor) should also be marked</returns>
        private bool markApartments(TreeNode node) {
            // With null, walks every root; the returned true is not used by this caller.
            if (node == null) {
                foreach (TreeNode n in compoundTreeView.Nodes) {
                    markApartments(n);
                }
                return true;
            } else {
                Apartment a = node.Tag as Apartment;
                if (a != null) {
                    Color c = Color.Black;
                    // Connected apartments are coloured blue and collapsed, so they stand out
                    // without showing their units.
                    if (currentFDU.isApartmentConnected(a)) {
                        //if button is available, mark
                        c = Color.Blue;
                        node.Collapse();
                    }
                    node.ForeColor = c;
                    foreach (TreeNode n in node.Nodes)
                        n.ForeColor = c;
                    // Tells the parent whether this apartment was marked.
                    return c == Color.Blue;
                } else {
                    // For buildings and floors, expands the node when any descendant apartment is
                    // marked. E.g. a building with one floor holding a connected apartment gets
                    // both the floor and the building expanded.
                    bool marked = false;
                    foreach (TreeNode n in node.Nodes) {
                        // Uses |= and not ||, so every child is visited and coloured, even after
                        // one has returned true.
                        marked |= markApartments(n);
                    }
                    if (marked) node.Expand();
                    return marked;
                }
            }
        }



        /// <summary>
        /// Unassigns the containers of all selected rows. A row without a container Tag, such as
        /// the address-book "*" row, passes null because of the as cast.
        /// </summary>
        private void removeFduButtonMenuItem_Click(object sender, EventArgs e) {
            foreach (ListViewItem lvi in this.fduButtonsListView.SelectedItems)
                currentFDU.unassignButton(lvi.Tag as ICallableUnitsContainer);
            updateFduButtonsListView();
        }
        private void apartmentsTreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e) {
            // The label is null when the user cancels the edit or leaves the text unchanged, and
            // then the model is kept as it is.
            if (e.Label == null) return;
            //check, should we edit the label
            Type[] items = {typeof(Apartment), typeof(Building), typeof(Floor),
                            typeof(FrontDoor), typeof(Cameras), typeof(Relays), typeof(Guard) };
            // Only these exact types have their new label written into the model through ILabel,
            // and the loop stops at the first match.
            for (int i = 0; i < items.Length; i++) {
                if (e.Node.Tag.GetType() == items[i]) {
                    //update the ILabel interface
                    ((ILabel)e.Node.Tag).Label = e.Label;
                    break;
                }
            }
            // Button rows show apartment and building names, so renaming either of them needs the
            // button list rebuilt.
            if (e.Node.Tag.GetType() == typeof(Apartment) || e.Node.Tag.GetType() == typeof(Building)) {
                //name of fdu buttons should be updated
                updateFduButtonsListView();
            }
        }

        /// <summary>
        /// Hardware unit nodes cannot be renamed in the tree; the edit is cancelled before it
        /// starts.
        /// </summary>
        private void apartmentsTreeView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e) {
            if (e.Node.Tag.GetType() == typeof(ApartmentUnit) ||
                e.Node.Tag.GetType() == typeof(PhoneUnit) ||
                e.Node.Tag.GetType() == typeof(HandFreeUnit) ||
                e.Node.Tag.GetType() == typeof(FrontDoorUnit) ||
                e.Node.Tag.GetType() == typeof(CameraUnit)) e.CancelEdit = true;

        }

        /// <summary>
        /// Creates an empty compound only when no project is open, then enables the project
        /// controls.
        /// </summary>
        private void newProjectToolStripMenuItem_Click(object sender, EventArgs e) {
            if (compound != null) {
            } else {
                currentGuard = null;
                compound = new Compound();
                EnableProjectOpenItems(true);
            }
        }

        /// <summary>
        /// Offers to save, then closes the project whatever the answer and resets the controls to
        /// the no-project state.
        /// </summary>
        private void closeToolStripMenuItem_Click(object sender, EventArgs e) {
            if (compound != null) {
                DialogResult result = MessageBox.Show(lm["SaveProjectConfirm"], lm["ProductName"],
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (result == DialogResult.Yes)
                    save_Click(sender, e);
            }
            compound = null;
            currentGuard = null;
            EnableProjectOpenItems(false);
        }
        /// <summary>
        /// Clears the tree and turns the project controls on or off. New and Open are set the
        /// opposite way, so they work only while no project is open. Because the tree is cleared,
        /// callers must fill it after this call.
        /// </summary>
        private void EnableProjectOpenItems(bool enable) {
            compoundTreeView.Nodes.Clear();
            compoundTreeView.Enabled = enable;
            saveAsMenuItem.Enabled = enable;
            saveProjectMenuItem.Enabled = enable;
            saveButton.Enabled = enable;
            printButton.Enabled = enable;
            printPreviewButton.Enabled = enable;
            printToolStripMenuItem.Enabled = enable;
            printPreviewToolStripMenuItem.Enabled = enable;
            // Returns to the units tab, since the other tabs show objects from the tree that was
            // just cleared.
            configTabs.SelectedTab = unitsTabPage;
            connectAllToolStripMenuItem.Enabled = enable;
            disconnectAllMenuItem.Enabled = enable;
            resetAllConfigurationToolStripMenuItem.Enabled = enable;
            updateAllFirmawareToolStripMenuItem.Enabled = enable;
            uploadAllUnitsMenuItem.Enabled = enable;
            downloadAllUnitsMenuItem.Enabled = enable;
            setAllDateTimeMenuItem.Enabled = enable;
            newProjectToolStripMenuItem.Enabled = !enable;
            openProjectToolStripMenuItem.Enabled = !enable;
            closeProjectMenuItem.Enabled = enable;
            newProjectButton.Enabled = !enable;
            openButton.Enabled = !enable;
        }

        /// <summary>
        /// Asks for confirmation, then downloads the configuration of the unit selected in the
        /// tree, which must be a DigitalIntercomUnit. The Begin call receives the form as its
        /// progress sink, and the End call returns whether the download succeeded.
        /// </summary>
        private void downloadUnitConfigMenuItem_Click(object sender, EventArgs e) {
            bool download = true;
            download = MessageBox.Show(lm["ConfirmDownload"], lm["DownloadConfiguration"],
                            MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes;
            if (!download) return;
            DigitalIntercomUnit unit = (DigitalIntercomUnit)compoundTreeView.SelectedNode.Tag;
            string caption = lm["DownloadConfiguration"];
            progressLabel.Text = lm["DownloadingConfiguration"];
            unit.DownloadConfigurationBegin(this);
            bool success = unit.DownloadConfigurationEnd();
            // Node icons are refreshed before the result message, whether the download succeeded
            // or failed.
            UpdateAllNodeIcons();
            if (success)
                MessageBox.Show(lm["ConfigurationSuccess"], caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                MessageBox.Show(lm["ConfigurationFailed"], caption, MessageBoxButtons.OK, MessageBoxIcon.Error);


        }
    }
}
