/*
 * Event handlers for the menus, toolbar, tree view and list views of an intercom configuration
 * form. Every bulk command walks the compound tree recursively. A node whose Tag is a
 * DigitalIntercomUnit is acted on directly, and any other node is treated as a container whose
 * children are visited. Bulk download and reset first run connectAll over the whole tree, ask
 * whether to go on if any unit failed, then run the per-unit operation and refresh the icons.
 * Image index 0/1 marks connected/disconnected units and 2/3 marks collapsed/expanded containers.
 * Printing saves the project to a temporary file, adds a stylesheet instruction, loads it in the
 * embedded browser and deletes the file afterwards.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using DigitalIntercomLib;
using DigitalIntercomLib.Units;
using Pelledor.CSharpCommon;
using System.Xml;
using System.Threading;

namespace VideoEntryPhoneConfigurator
{
    public partial class MainForm : Form, IProgress, IMultiLanguageForm
    {
        /// <summary>
        /// Nothing happens unless the first dialog is answered Yes. The `&amp;=` on bools does not
        /// short-circuit, so connectAll still runs on every root node after an earlier failure, and
        /// every unit gets a connection attempt.
        /// </summary>
        private void downloadAllUnitsMenuItem_Click(object sender, EventArgs e)
        {
            // confirm download all
            bool cont = true;
            bool AllUnitsConnected = true;

            cont = MessageBox.Show(lm["ConfirmDownloadAll"], lm["DownloadAllConfiguration"], MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes;

            if (!cont) return;  // user chose not to download

            foreach (TreeNode node in compoundTreeView.Nodes)
            {
                AllUnitsConnected &= connectAll(node);
            }

            if (!AllUnitsConnected)
            {
                cont = MessageBox.Show(lm["NotAllunitsConnectedCountinue"], lm["DownloadAllConfiguration"], MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes;
            }

            if (cont)
            {
                // The download walk visits every unit node, not only the ones that connected. If
                // connecting partly failed, it runs only after the user agrees to continue.
                foreach (TreeNode node in compoundTreeView.Nodes) DownloadAllConfig(node);
                UpdateAllNodeIcons();
            }
        }

        /// <summary>
        /// A unit node gets DownloadConfigurationBegin then DownloadConfigurationEnd back to back,
        /// with this form passed as the IProgress. The children of a unit node are never visited;
        /// only non-unit nodes are recursed into.
        /// </summary>
        private void DownloadAllConfig(TreeNode node)
        {
            // recursive download for supporting configuration of nested apartments
            DigitalIntercomUnit unit = node.Tag as DigitalIntercomUnit;
            if (unit != null)
            {
                unit.DownloadConfigurationBegin(this);
                unit.DownloadConfigurationEnd();
            }

            else
            {
                // Icons are refreshed once for every container node on the way down, and again by
                // the caller after the whole walk.
                UpdateAllNodeIcons();
                foreach (TreeNode child in node.Nodes)
                {
                    DownloadAllConfig(child);
                }
            }
        }

        /// <summary>
        /// Runs after the window has closed. It disposes the units factory and releases the shared
        /// units collection through its static DestroyInstance.
        /// </summary>
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            unitsFactory.Dispose();
            DigitalIntercomUnitsCollection.DestroyInstance();
        }

        private void connectMenuItem_Click(object sender, EventArgs e)
        {
            // Precondition: the selected node must exist and carry a DigitalIntercomUnit tag. The
            // direct cast throws otherwise.
            DigitalIntercomUnit unit = (DigitalIntercomUnit)compoundTreeView.SelectedNode.Tag;
            bool connected = unit.Connect();

            if (!connected)
            {
                MessageBox.Show(lm["UnableToConnet"] + "!!", lm["Connection"], MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else if (!(unit is RelayUnit))
            {
                unit.UploadVersionBegin();
                unit.UploadVersionEnd();

                // The open tab decides the extra refresh. While the AU tab is showing, only the AU
                // details are refreshed, so a FrontDoorUnit connected then does not read its
                // buttons or type here.
                if (configTabs.SelectedTab == auTabPage)
                {
                    updateCurrentAUDetails();
                }
                else if (unit is FrontDoorUnit)
                {
                    FrontDoorUnit fdu = unit as FrontDoorUnit;
                    fdu.UploadUnitButtonsBegin();
                    fdu.UploadUnitButtonsEnd();

                    fdu.UploadFDUTypeBegin();
                    fdu.UploadFDUTypeEnd();

                    updateCurrentFduDetails();
                }
                else if (unit is CameraUnit)
                {
                    cuFwVersionLabel.Text = unit.Version;
                }
            }
            // Runs whether or not Connect succeeded, so the icon and the menu states always match
            // unit.Connected.
            setUnitConnectedImage(compoundTreeView.SelectedNode);
        }

        private void disconnectUnitMenuItem_Click(object sender, EventArgs e)
        {
            DigitalIntercomUnit unit = (DigitalIntercomUnit)compoundTreeView.SelectedNode.Tag;
            unit.Disconnect();
            setUnitConnectedImage(compoundTreeView.SelectedNode);
        }

        /// <summary>
        /// Connect is enabled exactly when the others are disabled, so one of the two states is
        /// always offered.
        /// </summary>
        private void enableUnitMenuItems(bool connected)
        {
            downloadMenuItem.Enabled = connected;
            downloadUnitConfigMenuItem.Enabled = connected;
            downloadFirmwareMenuItem.Enabled = connected;
            connectMenuItem.Enabled = !connected;
            disconnectUnitMenuItem.Enabled = connected;
            resetConfigurationMenuItem.Enabled = connected;
            resetUnitConfigurationMenuItem.Enabled = connected;
        }

        private void setUnitConnectedImage(TreeNode node)
        {
            DigitalIntercomUnit unit = node.Tag as DigitalIntercomUnit;
            if (unit == null) return;

            bool connected = unit.Connected;
            // Both image indexes get the same value, so the icon does not change when the node is
            // selected.
            int imageIndex = connected ? 0 : 1;
            node.SelectedImageIndex = imageIndex;
            node.ImageIndex = imageIndex;
            enableUnitMenuItems(connected);
            
        }

        private void enableTreeNodeMenuItems(TreeNode node)
        {
            // A null node or a non-unit tag counts as not connected. That leaves only Connect
            // enabled.
            DigitalIntercomUnit unit = node == null ? null : node.Tag as DigitalIntercomUnit;
            enableUnitMenuItems(unit != null && unit.Connected);
            // Setting the date is offered only for a connected ApartmentUnit.
            setUnitCurrentDateContextMenu.Enabled = (unit != null && unit is ApartmentUnit && unit.Connected);            
        }

        private void unitContextMenu_Opening(object sender, CancelEventArgs e)
        {
            enableTreeNodeMenuItems(compoundTreeView.SelectedNode);
        }

        private void configurationToolStripMenuItem_DropDownOpened(object sender, EventArgs e)
        {
            enableTreeNodeMenuItems(compoundTreeView.SelectedNode);
        }
        private void compoundTreeView_AfterExpandOrCollapse(object sender, TreeViewEventArgs e)
        {
            // The chained assignment gives both indexes the same value: 3 when expanded, 2 when
            // collapsed.
            e.Node.ImageIndex = e.Node.SelectedImageIndex = e.Node.IsExpanded ? 3 : 2;
        }

        private void aboatToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutBox aboutBox = new AboutBox();
            aboutBox.ShowDialog(this);
        }

        private void updateFirmwareMenuItem_Click(object sender, EventArgs e)
        {
            UpdateFirmwareForm updateFirmwareForm = new UpdateFirmwareForm((DigitalIntercomUnit)compoundTreeView.SelectedNode.Tag);
            updateFirmwareForm.ShowDialog(this);
        }

        /// <summary>
        /// Exactly one language item ends up checked, the one that was clicked. Its Tag is
        /// converted to an int and cast to Language. If the sender is not in the list, lang stays
        /// 0.
        /// </summary>
        private void langugeMenuItem_Clicked(object sender, EventArgs e)
        {
            int lang = 0;
            foreach (ToolStripMenuItem item in languageToolStripMenuItem.DropDownItems)
            {
                item.Checked = false;
                if (item == (ToolStripMenuItem)sender)
                {
                    lang = Convert.ToInt32(item.Tag);
                    item.Checked = true;
                }
            }
            lm.Language = (Language)lang;
            // The choice is saved to user settings, so it persists between runs as well as
            // changing lm now.
            Properties.Settings.Default["Language"] = (Language)lang;
            Properties.Settings.Default.Save();
        }

        private void searchBoardsChoiceComboBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Filters typing for a hex address. Lowercase a–f is uppercased, for example 'c'
            // becomes 'c' - 'a' + 'A' = 'C'. An apostrophe becomes ':'.
            if (e.KeyChar >= 'a' && e.KeyChar <= 'f') e.KeyChar= (char) (e.KeyChar - 'a' + 'A'); // capitalize key strokes
            else if (e.KeyChar == '\'') e.KeyChar = ':'; // the '.ToString used in DigitalIntercomUnitsCollection.AddUnit;
            // Only digits, A–F, backspace (0x8) and ':' get through. Any other key, including g–z,
            // is marked Handled and is not inserted.
            if ((e.KeyChar >= '0' && e.KeyChar <= '9') || (e.KeyChar >= 'A' && e.KeyChar <= 'F') || e.KeyChar == 0x8 || e.KeyChar == ':')
                e.Handled = false;
            else e.Handled = true;
        }

        private void searchBoardsChoiceComboBox_Click(object sender, EventArgs e)
        {
            // While entry 2 (search by MAC) is selected, clicking the box clears its text for typing.
            if(searchBoardsChoiceComboBoxIndex == 2) searchBoardsChoiceComboBox.Text = "";
        }
        private void searchBoardsChoiceComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index is kept in a field so the Click handler can tell whether the MAC-search
            // entry is selected.
            searchBoardsChoiceComboBoxIndex = searchBoardsChoiceComboBox.SelectedIndex;
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            // The toolbar button and the scan menu item both run the same SearchUnits.
            SearchUnits();
        }

        private void auSetIPButton_Click(object sender, EventArgs e)
        {
            // The raw text of the IP control is passed on. The returned bool alone chooses the
            // success or failure message.
            if (currentAU.setStaticIp(auIpAddressControl.Text))
            {
                MessageBox.Show(lm["SetIPSuccess"]);
            }
            else
            {
                MessageBox.Show(lm["SetIPFailed"]);
            }
        }

        private void connectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool success = true;
            // Every root is visited even after a failure, because `&` does not short-circuit.
            foreach (TreeNode node in compoundTreeView.Nodes) success &= connectAll(node);
            if (success) MessageBox.Show(lm["AllUnitsConnectedSuccessfully"], lm["UnitsConnection"], MessageBoxButtons.OK, MessageBoxIcon.Information);
            else MessageBox.Show(lm["NotAllUnitsconnectedsuccefully"], lm["UnitsConnection"], MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Returns true only if every unit below the node connected, and true for a container with
        /// no children. Each failing child is expanded. For example, if unit U under container C
        /// under root R fails, connectAll(C) expands U and returns false, then connectAll(R)
        /// expands C, so U becomes visible in the tree.
        /// </summary>
        private bool connectAll(TreeNode node)
        {
            DigitalIntercomUnit unit = node.Tag as DigitalIntercomUnit;
            bool successAll = true;

            if (unit != null)
            {
                // A unit node returns its own Connect result after its icon is updated; its
                // children are not visited.
                successAll = unit.Connect();
                setUnitConnectedImage(node);
                return successAll;
            }
            else
            {
                foreach (TreeNode subNode in node.Nodes)
                {
                    if (!connectAll(subNode))
                    {
                        successAll = false;
                        subNode.Expand();
                    }
                }
                return successAll;
            }
        }

        private void disconnectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (TreeNode node in compoundTreeView.Nodes)
                disconnectAll(node);
        }

        /// <summary>
        /// Mirrors connectAll but returns nothing. Unit nodes are disconnected and their icons
        /// updated, and containers are recursed into.
        /// </summary>
        private void disconnectAll(TreeNode node)
        {
            DigitalIntercomUnit unit = node.Tag as DigitalIntercomUnit;
            if (unit != null)
            {
                unit.Disconnect();
                setUnitConnectedImage(node);
            }

            else
                foreach (TreeNode child in node.Nodes) disconnectAll(child);
        }

        private void resetConfigurationMenuItem_Click(object sender, EventArgs e)
        {
            // Only a unit node can be reset. Any other selection does nothing, and no connection
            // attempt is made first.
            DigitalIntercomUnit unit = compoundTreeView.SelectedNode.Tag as DigitalIntercomUnit;
            if (unit != null)
            {
                DialogResult result = MessageBox.Show(lm["ConfirmResetUnit"], lm["ResetUnitCaption"], MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (result == DialogResult.Yes)
                    unit.ResetConfiguration();
            }
        }

        private void resetAllConfigurationMenuItem_Click(object sender, EventArgs e)
        {
            bool cont = true;
            bool AllUnitsConnected = true;

            // Follows the same two-prompt flow as download-all, but uses a warning icon because
            // the configuration is reset.
            cont = MessageBox.Show(lm["ConfirmResetAllUnits"], lm["ResetUnitCaption"], MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;

            if (!cont) return;  // user chose not to reset all units.

            foreach (TreeNode node in compoundTreeView.Nodes)
            {
                AllUnitsConnected &= connectAll(node);
            }

            if (!AllUnitsConnected)
            {
                cont = MessageBox.Show(lm["NotAllunitsConnectedCountinue"], lm["DownloadAllConfiguration"], MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes;
            }

            if (cont)
            {
                foreach (TreeNode node in compoundTreeView.Nodes) ResetAllConfig(node);
            }
            // Runs even when the second prompt is declined, because connectAll may already have
            // changed connection states.
            UpdateAllNodeIcons();
        }

        /// <summary>
        /// The reset walk reaches every unit node in the subtree but does not look inside unit
        /// nodes.
        /// </summary>
        private void ResetAllConfig(TreeNode node)
        {
            DigitalIntercomUnit unit = node.Tag as DigitalIntercomUnit;
            if (unit != null)
            {
                unit.ResetConfiguration();
            }
            else
            {
                foreach (TreeNode child in node.Nodes)
                {
                    ResetAllConfig(child);
                }
            }
        }

        private void residentFirstNameTextBox_TextChanged(object sender, EventArgs e)
        {
            // auto-limiting the resident name fields: 15 for each name and under 20 for <first name><space><last name>
            currentApartment.ResidentFirstName = residentFirstNameTextBox.Text;
            // Worked numbers: with "Jonathan" (8 characters) the last name may take 12; with an
            // empty first name it would be 20, which the next line caps at 15; with 15 characters
            // it drops to 5.
            residentLastNameTextBox.MaxLength = 20 - currentApartment.ResidentFirstName.Length;
            if (residentLastNameTextBox.MaxLength > 15) residentLastNameTextBox.MaxLength = 15;
        }

        private void residentLastNameTextBox_TextChanged(object sender, EventArgs e)
        {
            // auto-limiting the resident name fields: 15 for each name and under 20 for <first name><space><last name>
            currentApartment.ResidentLastName = residentLastNameTextBox.Text;
            // Symmetric with the first-name handler, so each field limits the other.
            residentFirstNameTextBox.MaxLength = 20 - currentApartment.ResidentLastName.Length;
            if (residentFirstNameTextBox.MaxLength > 15) residentFirstNameTextBox.MaxLength = 15;
        }

        private void apartmentRenameMenuItem_Click(object sender, EventArgs e)
        {
            // Starts in-place editing of the selected node's label. The apartment and compound
            // menus share this behaviour.
            compoundTreeView.SelectedNode.BeginEdit();
        }
        private void compoundItemRenameMenuItem_Click(object sender, EventArgs e)
        {
            compoundTreeView.SelectedNode.BeginEdit();
        }

        private void fduSetIPButton_Click(object sender, EventArgs e)
        {
            if (currentFDU.setStaticIp(fduIPAdrsControl.Text))
            {
                MessageBox.Show(lm["SetIPSuccess"]);
            }
            else
            {
                MessageBox.Show(lm["SetIPFailed"]);
            }
        }

        private void apartmentDownloadConfigurationMenuItem_Click(object sender, EventArgs e)
        {
            // One of these two casts is expected to match. If neither does, download_result stays
            // false and the failure message is shown.
            Apartment apartment = compoundTreeView.SelectedNode.Tag as Apartment; // the right-clicked node, not the Apartment tab's
            Guard guard = compoundTreeView.SelectedNode.Tag as Guard;
            
            string cfgDwnldTitle = lm["DownloadConfiguration"];
            bool cont = true;
            DialogResult result;
            // Aggregate with a non-short-circuit `&` tries to connect every child subtree of the
            // selected node. A node with no children gives true.
            bool AllUnitsConnected = compoundTreeView.SelectedNode.Nodes.Cast<TreeNode>().Aggregate(true,(bool current, TreeNode node) => current & connectAll(node));

            if (!AllUnitsConnected)
            {
                result = MessageBox.Show(lm["NotAllunitsConnectedCountinue"], cfgDwnldTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Information);

                if (result != DialogResult.Yes) cont = false;  // user chose not to download
            }
            
            if (cont)
            {
                bool download_result = false;
                if (apartment != null)
                {
                    apartment.DownloadConfigurationBegin(this);
                    download_result = apartment.DownloadConfigurationEnd();
                }               
                // If both checks matched, the guard's result would overwrite the apartment's.
                if (guard != null)
                {
                    guard.DownloadConfigurationBegin(this);
                    download_result = guard.DownloadConfigurationEnd();
                }

                UpdateAllNodeIcons();
                if (download_result) MessageBox.Show(lm["ConfigurationSuccess"], cfgDwnldTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                else MessageBox.Show(lm["ConfigurationFailed"], cfgDwnldTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Refreshes connection icons for every unit node that sits under a root node.
        /// </summary>
        private void UpdateAllNodeIcons()
        {
            foreach (TreeNode node in compoundTreeView.Nodes)
            {
                UpdateAllNodeIcons(node);
            }
        }

        /// <summary>
        /// Only descendants are updated, never the node passed in. So a unit placed directly at
        /// root level keeps its icon, and containers keep their expand/collapse images.
        /// </summary>
        private void UpdateAllNodeIcons(TreeNode node)
        {
            foreach (TreeNode subNode in node.Nodes)
            {
                DigitalIntercomUnit unit = subNode.Tag as DigitalIntercomUnit;
                if (unit != null)
                {
                    subNode.SelectedImageIndex = subNode.ImageIndex = unit.Connected ? 0 : 1;
                }
                UpdateAllNodeIcons(subNode);
            }
        }

        /// <summary>
        /// enabledTabs is indexed by tab page position, so it must have an entry for every page.
        /// </summary>
        private void configTabs_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // A disabled tab is not selected: the selection stays on the tab it was on.
            if (!enabledTabs[e.TabPageIndex])
                e.Cancel = true;
        }

        private void exitMenuItem_Click(object sender, EventArgs e)
        {
            // Save is offered only while a compound is loaded. Cancel aborts the exit, Yes saves
            // through save_Click first, and No closes without saving.
            if (compound != null)
            {
                DialogResult res;
                res = MessageBox.Show(lm["SaveProjectConfirm"], lm["ProductName"], MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                if (res == DialogResult.Cancel) return;
                if (res == DialogResult.Yes) save_Click(sender, e);
            }
            this.Close();
        }

        private void fduButtonContextMenu_Opening(object sender, CancelEventArgs e)
        {
            // The menu is suppressed when the last right-click was not on a button item.
            if (fduButtonItem == null) e.Cancel = true;
        }

        private void fduButtonsListView_MouseDown(object sender, MouseEventArgs e)
        {
            // Right-click records the item under the cursor (none on empty space) before the menu
            // opens. Any other button clears the choice.
            if (e.Button == MouseButtons.Right)
                fduButtonItem = fduButtonsListView.GetItemAt(e.X, e.Y)?.Tag as ICallableUnitsContainer;
            else fduButtonItem = null;
        }

        private void setDateTimeMenuItem_Click(object sender, EventArgs e)
        {
            // Does nothing unless the selected node is an ApartmentUnit.
            ApartmentUnit unit = compoundTreeView.SelectedNode.Tag as ApartmentUnit;
            if (unit == null) return;
            unit.sendUpdateCurrentDateTime();
        }

        private void setAllDateTimeMenuItem_Click(object sender, EventArgs e)
        {
            // update all units with current date and time
            compound.updateAllUnitsDateTime();
        }

        private void unitListview_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ListView list = sender as ListView;
            // Looks up the item under the double-click point and opens a modal properties dialog
            // for its tag, read with `as`.
            DigitalIntercomUnit unit = list.GetItemAt(e.X, e.Y).Tag as DigitalIntercomUnit;
            UnitPropertiesForm propertiesFrm = new UnitPropertiesForm(unit);
            propertiesFrm.ShowDialog(this);
        }


        /// <summary>
        /// Builds the designer controls, then checks the language item whose position equals the
        /// numeric Language value. The order of DropDownItems therefore has to follow the enum, as
        /// the Tag read in langugeMenuItem_Clicked also assumes.
        /// </summary>
        public void InitializeAllControls()
        {
            InitializeComponent();
            int langNum = (int)lm.Language;
            ((ToolStripMenuItem)languageToolStripMenuItem.DropDownItems[langNum]).Checked = true;

        }


        private void scanNetworkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SearchUnits();
        }

        /// <summary>
        /// Precondition: currentAU must be a MasterChorus. Otherwise `as` yields null and the
        /// assignment throws.
        /// </summary>
        private void buttonSetGatewayIP_Click(object sender, EventArgs e)
        {
            (currentAU as MasterChorus).InternetGatewayIP = internetGatewayIPControl.Text;
        }

        private void loadPrintPreviewToBrowser()
        {
            // Max and Value drive the progress display. The four steps of 2 below bring Value to 8
            // of 12 before the browser starts loading.
            Max = 12;
            Value = 0;
            progressStatusLabel.Text = "Printing...";

            //designated project xslt for printing 
            string xslFile = "PrintTemplate" + lm.CurrentLanguageName + ".xsl";

            // The string for saving the temporary project file for printing
            printTempFile = Application.StartupPath + "\\VCT.vecprj";
        
            // Save the file
            compound.Save(printTempFile);
            Value += 2;
        
            // Import it as XML
            XmlDocument doc = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities.
            doc.XmlResolver = null;
            doc.Load(printTempFile);
            Value += 2;

            // add reference to new xsl file
            XmlProcessingInstruction xslRef;
            // The href is relative, so the browser resolves it against the temporary file's
            // folder, Application.StartupPath. The XSL file must sit there.
            String piXMLstring = String.Format("type='text/xsl' href='{0}'", xslFile);
            xslRef = doc.CreateProcessingInstruction("xml-stylesheet", piXMLstring);
            // The instruction goes right after the first node. When that node is the XML
            // declaration, it then comes before the root element.
            doc.InsertAfter(xslRef, doc.FirstChild);
            Value += 2;

            doc.Save(printTempFile);
            Value += 2;

            // A Uri built from an absolute path is a file URI, so the browser opens the saved file
            // directly.
            projectWebBrowser.Url = new Uri(printTempFile);  
            // Polls every 100 ms on the calling thread, letting the browser handle its messages,
            // until the browser reports it is no longer busy.
            while (projectWebBrowser.IsBusy)
            {
                if (Value == Max) Max += 10;
                // DoEvents pumps the window messages so the browser can finish loading on this
                // same thread, and the Sleep limits how often IsBusy is checked.
                Application.DoEvents();
                Thread.Sleep(100);
            }
            Value += Max;
        }
        /// <summary>
        /// All three print paths share one sequence: build the page, run the browser action, delete
        /// the temporary file, then call OnProcessDone.
        /// </summary>
        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
            loadPrintPreviewToBrowser();
            projectWebBrowser.ShowPrintDialog();
            File.Delete(printTempFile);
            OnProcessDone();
        }

        private void printButton_Click(object sender, EventArgs e)
        {
            loadPrintPreviewToBrowser();            
            projectWebBrowser.Print();
            File.Delete(printTempFile);
            OnProcessDone();
        }

        private void printPreviewButton_Click(object sender, EventArgs e)
        {
            loadPrintPreviewToBrowser();          
            projectWebBrowser.ShowPrintPreviewDialog();
            File.Delete(printTempFile);
            OnProcessDone();
        }

        private void RemoveItemFromApMenuItem_Click(object sender, EventArgs e)
        {
            RemoveItemsFromList(apartmentRelaysListView);
            updateApartmentRelays();
        }

        private void removeApartmentCamMenuItem_Click(object sender, EventArgs e)
        {
            RemoveItemsFromList(apartmentCamerasListView);
            updateApartmentCameras();
            updateApartmentFDUs();
        }

        /// <summary>
        /// Selected items whose tags are not DigitalIntercomUnit are skipped. The others are
        /// removed from currentApartment, and each caller then rebuilds the affected lists.
        /// </summary>
        private void RemoveItemsFromList(ListView listView)
        {
            foreach (DigitalIntercomUnit item in listView.SelectedItems.Cast<ListViewItem>().Select((ListViewItem lvi) => lvi.Tag).OfType<DigitalIntercomUnit>())
            {
                currentApartment.RemoveUnit(item);
            }
        }

        /// <summary>
        /// Backspace arrives as char 0x08 and must be allowed explicitly. allowedChars lists the
        /// extra non-alphanumeric characters that may be typed.
        /// </summary>
        private void residentNameTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // if not a letter or digit, not a backspace and not one of the allowed chars
            e.Handled = !(Char.IsLetterOrDigit(e.KeyChar) || e.KeyChar == 0x08 || allowedChars.IndexOf(e.KeyChar) != -1);
        }

        private void toolStripMenuItem1_DropDownOpened(object sender, EventArgs e)
        {
            // The guard entry is visible only while currentGuard is null.
            guardToolStripMenuItem.Visible = (currentGuard == null);
        }


    }
}
