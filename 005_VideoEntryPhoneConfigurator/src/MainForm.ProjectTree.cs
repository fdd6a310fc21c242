using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DigitalIntercomLib;
using DigitalIntercomLib.Units;
using Pelledor.CSharpCommon;
using VideoEntryPhoneConfigurator;




namespace VideoEntryPhoneConfigurator
{
	public partial class MainForm : Form, IProgress, IMultiLanguageForm
	{
		private IContainer components = null;

		private ICallableUnitsContainer fduButtonItem = null;

		/// <summary>
		/// Raised by the units collection, possibly off the UI thread, so the call is re-run on the
		/// form's thread with Invoke; the tree is only touched there.
		/// </summary>
		public void OnUnitDisconnected(string ip)
		{
			if (base.InvokeRequired)
			{
				OnUnitDisconnected handler = new OnUnitDisconnected(OnUnitDisconnected);
				base.Invoke(handler, new object[]
				{
					ip
				});
				return;
			}
			else
			{
				// Before a project is opened or created there is no compound and no unit node to
				// mark.
				if (this.compound != null)
				{
					foreach (TreeNode rootNode in this.compoundTreeView.Nodes)
					{
						TreeNode treeNode = this.findUnitInTreeView(rootNode, ip);
						if (treeNode != null)
						{
							// Image 1 is the disconnected icon, the same index the add methods
							// give a unit that is not connected.
							treeNode.SelectedImageIndex = 1;
							treeNode.ImageIndex = 1;
							// Only the first node with this IP is marked; a second node with the
							// same IP keeps its image.
							break;
						}
					}
				}
				return;
			}
		}


		/// <summary>
		/// Depth-first search for the node whose Tag is a DigitalIntercomUnit with this IP. Group
		/// nodes (buildings, floors and the like) fail the cast and are only walked through.
		/// Returns null when nothing matches.
		/// </summary>
		private TreeNode findUnitInTreeView(TreeNode node, string ip)
		{
			DigitalIntercomUnit digitalIntercomUnit = node.Tag as DigitalIntercomUnit;
			if (digitalIntercomUnit != null && digitalIntercomUnit.IP == ip)
			{
				return node;
			}
			foreach (TreeNode childNode in node.Nodes)
			{
				TreeNode treeNode = this.findUnitInTreeView(childNode, ip);
				if (treeNode != null)
				{
					return treeNode;
				}
			}
			return null;
		}

		public MainForm()
		{
			this.InitializeComponent();
			// The string table must be in hand before the dialog filters below read from it.
			this.lm = Singleton<LanguageManager>.Instance;
			this.unitsFactory = new DigitalIntercomUnitsFactory();
			this.unitsCollection = DigitalIntercomUnitsCollection.Instance;
			this.unitsCollection.StartListen();
			this.unitsCollection.OnUnitDisconnected += this.OnUnitDisconnected;
			this.unitsFactory.UnitFound += this.addFoundBoard;
			this.saveProjectFileDialog.Filter = this.lm["VideoEntryPhoneProjectFiles"];
			this.openProjectFileDialog.Filter = this.lm["VideoEntryPhoneProjectFiles"];
			this.saveProjectFileDialog.InitialDirectory = (this.openProjectFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal));
			this.residentLastNameTextBox.MaxLength = 15;
			this.residentFirstNameTextBox.MaxLength = 15;
			this.markedApartmentNodeFont = new Font(this.buildingLabel.Font.FontFamily, this.buildingLabel.Font.Size, FontStyle.Bold);
			// One flag per tab page, so the array must be sized after InitializeComponent has
			// built configTabs.
			this.enabledTabs = new bool[this.configTabs.TabCount];
			this.EnableProjectOpenItems(false);
			this.EnableUploadFirmware();
			// The language enum value is used as an index into the language menu, so those items
			// must stay in the same order as the enum.
			int languageIndex = (int)this.lm.Language;
			((ToolStripMenuItem)this.languageToolStripMenuItem.DropDownItems[languageIndex]).Checked = true;
		}

		/// <summary>
		/// The firmware menu items and their separators are shown only when one argument is exactly
		/// "/updatefirmwareenable"; the comparison is case-sensitive.
		/// </summary>
		private void EnableUploadFirmware()
		{
			bool enabled = false;
			string[] commandLineArgs = Environment.GetCommandLineArgs();
			for (int i = 0; i < commandLineArgs.Length; i++)
			{
				if (commandLineArgs[i] == "/updatefirmwareenable")
				{
					enabled = true;
					break;
				}
			}
			this.updateFirmwareToolStripMenuItem.Visible = (this.updateAllFirmawareToolStripMenuItem.Visible = (this.downloadFirmwareMenuItem.Visible = (this.toolStripSeparator8.Visible = (this.toolStripSeparator10.Visible = enabled))));
		}

		/// <summary>
		/// Every tab is disabled except tab 0, which always stays enabled.
		/// </summary>
		private void disableAllTabs()
		{
			for (int i = 0; i < this.enabledTabs.Length; i++)
			{
				this.enabledTabs[i] = false;
			}
			this.enabledTabs[0] = true;
		}

		private void buildingToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Building building = new Building();
			this.compound.AddBuilding(building);
			this.addTreeViewItem(building, null);
		}

		/// <summary>
		/// Adds a node for the item and, recursively, for its children. Dispatch is by the runtime
		/// class name, so renaming a model class or passing a subclass falls to default: the node
		/// is added, but it gets no children and no context menu. A Compound gets no node of its
		/// own; it becomes the current compound and its items become root nodes.
		/// </summary>
		private void addTreeViewItem(object item, TreeNode node)
		{
			string name = item.GetType().Name;
			TreeNode treeNode = null;
			if (name != "Compound")
			{
				if (node != null)
				{
					treeNode = node.Nodes.Add(item.ToString());
				}
				else
				{
					treeNode = this.compoundTreeView.Nodes.Add(item.ToString());
				}
				treeNode.Tag = item;
			}
			switch (name)
			{
				case "FrontDoor":
					{
						FrontDoor frontDoor = (FrontDoor)item;
						foreach (FrontDoorUnit fdu in frontDoor)
						{
							this.addTreeViewFrontDoorUnit(fdu, treeNode);
						}
						// treeNode is never null here; only the Compound case leaves it null.
						treeNode.ContextMenuStrip = this.apartmentEditContextMenu;
						return;
					}
				case "Cameras":
					{
						Cameras cameras = (Cameras)item;
						foreach (CameraUnit cu in cameras)
						{
							this.addTreeViewCameraUnit(cu, treeNode);
						}
						treeNode.ContextMenuStrip = this.apartmentEditContextMenu;
						return;
					}
				case "Relays":
					{
						Relays relays = (Relays)item;
						foreach (RelayUnit reu in relays)
						{
							this.addTreeViewRelayUnit(reu, treeNode);
						}
						treeNode.ContextMenuStrip = this.apartmentEditContextMenu;
						return;
					}
				case "Guard":
					{
						this.currentGuard = (Guard)item;
						foreach (GuardUnit unit in this.currentGuard)
						{
							this.addTreeViewGuardUnit(unit, treeNode);
						}
						treeNode.ContextMenuStrip = this.apartmentItemContextMenu;
						return;
					}
				case "Apartment":
					{
						Apartment apartment = (Apartment)item;
						foreach (ApartmentUnit apartmentUnit in apartment)
						{
							// Each call rebuilds all unit nodes from the apartment, so after the
							// loop there is still exactly one node per unit.
							this.addTreeViewApartmentUnit(apartmentUnit, treeNode);
						}
						treeNode.ContextMenuStrip = this.apartmentItemContextMenu;
						return;
					}
				case "Floor":
					{
						Floor floor = (Floor)item;
						foreach (Apartment apartment in floor)
						{
							this.addTreeViewItem(apartment, treeNode);
						}
						treeNode.ContextMenuStrip = this.apartmentEditContextMenu;
						return;
					}
				case "Building":
					{
						Building building = (Building)item;
						// Buildings expose their floors, front doors, cameras and relays through
						// one index, each added under this node by type.
						for (int i = 0; i < building.CountAllItems; i++)
						{
							this.addTreeViewItem(building.ItemAtIndex(i), treeNode);
						}
						treeNode.ContextMenuStrip = this.apartmentEditContextMenu;
						return;
					}
				case "Compound":
					{
						this.compound = (Compound)item;
						for (int j = 0; j < this.compound.CountAllItems; j++)
						{
							this.addTreeViewItem(this.compound.ItemAtIndex(j), null);
						}
						return;
					}
				default:
					return;
			}
		}

		/// <summary>
		/// Image 0 marks a connected unit and image 1 one that is not; OnUnitDisconnected relies on
		/// index 1.
		/// </summary>
		private void addTreeViewCameraUnit(CameraUnit cu, TreeNode node)
		{
			TreeNode treeNode = node.Nodes.Add(this.lm["CU"] + ": " + cu.Mac);
			treeNode.Tag = cu;
			treeNode.ContextMenuStrip = this.unitContextMenu;
			if (cu.Connected)
			{
				treeNode.ImageIndex = 0;
				treeNode.SelectedImageIndex = 0;
				return;
			}
			treeNode.ImageIndex = 1;
			treeNode.SelectedImageIndex = 1;
		}

		private void addTreeViewRelayUnit(RelayUnit reu, TreeNode node)
		{
			TreeNode treeNode = node.Nodes.Add(this.lm["REU"] + ": " + reu.Mac);
			treeNode.Tag = reu;
			treeNode.ContextMenuStrip = this.unitContextMenu;
			if (reu.Connected)
			{
				treeNode.ImageIndex = 0;
				treeNode.SelectedImageIndex = 0;
				return;
			}
			treeNode.ImageIndex = 1;
			treeNode.SelectedImageIndex = 1;
		}

		/// <summary>
		/// The nodes come from the Apartment in treeNode.Tag, which must be an Apartment. Old
		/// children are cleared first so that repeated calls never duplicate. Labels are 1-based,
		/// e.g. the second unit reads "&lt;type&gt;2: &lt;mac&gt;".
		/// </summary>
		private void addTreeViewApartmentUnit(ApartmentUnit unit, TreeNode treeNode)
		{
			Apartment apartment = (Apartment)treeNode.Tag;
			treeNode.Nodes.Clear();
			for (int i = 0; i < apartment.Count; i++)
			{
				string text = this.lm[apartment[i].Type];
				TreeNode unitNode = treeNode.Nodes.Add(text + (i + 1) + ": " + apartment[i].Mac);
				unitNode.Tag = apartment[i];
				unitNode.ContextMenuStrip = this.unitContextMenu;
				unitNode.ToolTipText = this.lm["Mac"] + ":" + apartment[i].Mac + " IP:" + apartment[i].IP;
				if (apartment[i].Connected)
				{
					unitNode.SelectedImageIndex = 0;
					unitNode.ImageIndex = 0;
				}
				else
				{
					unitNode.SelectedImageIndex = 1;
					unitNode.ImageIndex = 1;
				}
			}
		}

		/// <summary>
		/// As with apartments: children are rebuilt from the Guard in treeNode.Tag, numbered from
		/// 1.
		/// </summary>
		private void addTreeViewGuardUnit(GuardUnit unit, TreeNode treeNode)
		{
			Guard guard = (Guard)treeNode.Tag;
			treeNode.Nodes.Clear();
			for (int i = 0; i < guard.Count; i++)
			{
				TreeNode unitNode = treeNode.Nodes.Add(this.lm["GU"] + (i + 1) + ": " + guard[i].Mac);
				unitNode.Tag = guard[i];
				unitNode.ContextMenuStrip = this.unitContextMenu;
				unitNode.ToolTipText = this.lm["Mac"] + ":" + guard[i].Mac + " IP:" + guard[i].IP;
				if (guard[i].Connected)
				{
					unitNode.SelectedImageIndex = 0;
					unitNode.ImageIndex = 0;
				}
				else
				{
					unitNode.SelectedImageIndex = 1;
					unitNode.ImageIndex = 1;
				}
			}
		}

		private void addTreeViewFrontDoorUnit(FrontDoorUnit fdu, TreeNode treeNode)
		{
			TreeNode unitNode = treeNode.Nodes.Add(this.lm["FDU"] + ": " + fdu.Mac);
			unitNode.Tag = fdu;
			unitNode.ContextMenuStrip = this.unitContextMenu;
			if (fdu.Connected)
			{
				unitNode.ImageIndex = 0;
				unitNode.SelectedImageIndex = 0;
				return;
			}
			unitNode.ImageIndex = 1;
			unitNode.SelectedImageIndex = 1;
		}

		private void floorToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Floor floor = new Floor();
			TreeNode treeNode = this.compoundTreeView.SelectedNode;
			((Building)treeNode.Tag).addFloor(floor);
			this.addTreeViewItem(floor, treeNode);
		}

		private void confirmToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.compoundTreeView.Nodes.Clear();
		}

		/// <summary>
		/// Buildings show the items that add to a building; Floors show only "add apartment"; every
		/// other node shows no add items.
		/// </summary>
		private void apartmentEditContextMenu_Opened(object sender, EventArgs e)
		{
			Type type = this.compoundTreeView.SelectedNode.Tag.GetType();
			if (type == typeof(Building))
			{
				this.floorToolStripMenuItem.Visible = true;
				this.addBuildingRelaysMenuItem.Visible = true;
				this.addBuildingCamerasMenuItem.Visible = true;
				this.frontDoorToolStripMenuItem.Visible = true;
				this.addToolStripMenuItem.Visible = true;
				this.apartmentToolStripMenuItem.Visible = false;
				return;
			}
			this.floorToolStripMenuItem.Visible = false;
			this.guardToolStripMenuItem.Visible = false;
			this.frontDoorToolStripMenuItem.Visible = false;
			this.addBuildingRelaysMenuItem.Visible = false;
			this.addBuildingCamerasMenuItem.Visible = false;
			this.apartmentToolStripMenuItem.Visible = (this.addToolStripMenuItem.Visible = (type == typeof(Floor)));
		}

		private void apartmentToolStripMenuItem_Click(object sender, EventArgs e)
		{
			TreeNode treeNode = this.compoundTreeView.SelectedNode;
			// The selected node is a Floor, and its parent node holds the Building that creates
			// the apartment.
			Apartment apartment = ((Building)treeNode.Parent.Tag).AddNewApartment((Floor)treeNode.Tag);
			this.addTreeViewItem(apartment, treeNode);
		}

		private void compoundTreeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			if (this.compoundTreeView.SelectedNode == null || this.compoundTreeView.SelectedNode.Tag == null)
			{
				return;
			}
			// Each double-click starts from all tabs disabled and then enables the single tab for
			// the node's type: 1 front door, 2 apartment, 3 apartment unit, 4 camera.
			this.unmarkApartments(null);
			this.disableAllTabs();
			// Types are compared exactly, so each unit class needs its own branch; a subclass
			// matches none.
			if (this.compoundTreeView.SelectedNode.Tag.GetType() == typeof(MasterChorus))
			{
				this.auTypeLabel.Text = this.lm["MasterChorus"];
				this.enabledTabs[3] = true;
				this.updateCurrentAUDetails();
				this.MCPropertiesGroupBox.Visible = true;
				return;
			}
			if (this.compoundTreeView.SelectedNode.Tag.GetType() == typeof(ApartmentUnit))
			{
				this.auTypeLabel.Text = this.lm["ApartmentUnit"];
				this.enabledTabs[3] = true;
				this.updateCurrentAUDetails();
				this.MCPropertiesGroupBox.Visible = false;
				return;
			}
			if (this.compoundTreeView.SelectedNode.Tag.GetType() == typeof(PhoneUnit))
			{
				this.auTypeLabel.Text = this.lm["PhoneUnit"];
				this.enabledTabs[3] = true;
				this.updateCurrentAUDetails();
				this.MCPropertiesGroupBox.Visible = false;
				return;
			}
			if (this.compoundTreeView.SelectedNode.Tag.GetType() == typeof(HandFreeUnit))
			{
				this.auTypeLabel.Text = this.lm["HandFreeUnit"];
				this.enabledTabs[3] = true;
				this.updateCurrentAUDetails();
				this.MCPropertiesGroupBox.Visible = false;
				return;
			}
			else if (this.compoundTreeView.SelectedNode.Tag.GetType() == typeof(FrontDoorUnit))
			{
				this.enabledTabs[1] = true;
				this.updateCurrentFduDetails();
				return;
			}
			else if (this.compoundTreeView.SelectedNode.Tag.GetType() == typeof(CameraUnit))
			{
				this.enabledTabs[4] = true;
				this.configTabs.SelectedTab = this.camTabPage;
				this.currentCU = (this.compoundTreeView.SelectedNode.Tag as CameraUnit);
				this.updateCameraUnitDetails();
				return;
			}
			else if (this.compoundTreeView.SelectedNode.Tag.GetType() == typeof(Apartment))
			{
				this.enabledTabs[2] = true;
				this.configTabs.SelectedTab = this.apartmentTabPage;
				this.currentApartment = (this.compoundTreeView.SelectedNode.Tag as Apartment);
				this.updateCurrentApartmentDetails();
			}
		}

		private void apartmentsTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			this.compoundTreeView.SelectedNode = e.Node;
		}

		private void treeNodeContextMenu_Opening(object sender, CancelEventArgs e)
		{
			// Mono opens a node's menu before NodeMouseClick, and before the tree's MouseDown when it
			// ends a name edit, so the node under the cursor is selected here.
			TreeNode node = this.compoundTreeView.GetNodeAt(this.compoundTreeView.PointToClient(Control.MousePosition));
			if (node != null) this.compoundTreeView.SelectedNode = node;
		}

		private void removeMenuItem_Click(object sender, EventArgs e)
		{
			object tag = this.compoundTreeView.SelectedNode.Tag;
			object parent;
			if (this.compoundTreeView.SelectedNode.Parent != null)
			{
				parent = this.compoundTreeView.SelectedNode.Parent.Tag;
				this.compoundTreeView.SelectedNode.Parent.Nodes.Remove(this.compoundTreeView.SelectedNode);
			}
			else
			{
				this.compoundTreeView.Nodes.Remove(this.compoundTreeView.SelectedNode);
				parent = this.compound;
			}
			// The node goes from the tree and the object from the compound; both must happen, or
			// tree and model disagree.
			this.compound.RemoveObject(tag);
			if (tag is Guard)
			{
				// A removed guard must not stay the current one.
				this.currentGuard = null;
			}
			// The detail tab on show may list the removed object, so it is refreshed.
			if (this.configTabs.SelectedTab == this.apartmentTabPage)
			{
				this.updateCurrentApartmentDetails();
				return;
			}
			if (this.configTabs.SelectedTab == this.fduButtonsTabPage)
			{
				this.updateCurrentFduDetails();
			}
		}

		private void addGuardMenuItem_Click(object sender, EventArgs e)
		{
			Guard guard = this.compound.addGuard();
			this.addTreeViewItem(guard, null);
		}

		private void addCamerasMenuItem_Click(object sender, EventArgs e)
		{
			Cameras cameras = this.compound.addCameras();
			this.addTreeViewItem(cameras, null);
		}

		private void addBuildingCamerasMenuItem_Click(object sender, EventArgs e)
		{
			Cameras cameras = ((Building)this.compoundTreeView.SelectedNode.Tag).addCameras();
			this.addTreeViewItem(cameras, this.compoundTreeView.SelectedNode);
		}

		private void addBuildingRelaysMenuItem_Click(object sender, EventArgs e)
		{
			Relays relays = ((Building)this.compoundTreeView.SelectedNode.Tag).addRelays();
			this.addTreeViewItem(relays, this.compoundTreeView.SelectedNode);
		}

		private void addRelaysMenuItem_Click(object sender, EventArgs e)
		{
			Relays relays = this.compound.addRelays();
			this.addTreeViewItem(relays, null);
		}

		private void addMainFrontDoor_Click(object sender, EventArgs e)
		{
			FrontDoor frontDoor = this.compound.addFrontDoor();
			this.addTreeViewItem(frontDoor, null);
		}

		private void addBuildFrontDoor_Click(object sender, EventArgs e)
		{
			FrontDoor frontDoor = ((Building)this.compoundTreeView.SelectedNode.Tag).addFrontDoor();
			this.addTreeViewItem(frontDoor, this.compoundTreeView.SelectedNode);
		}

		private void save_Click(object sender, EventArgs e)
		{
			// An empty file name means the project was never saved or opened, so Save acts as Save
			// As.
			if (this.saveProjectFileDialog.FileName == null || this.saveProjectFileDialog.FileName == "")
			{
				this.saveAsToolStripMenuItem_Click(sender, e);
				return;
			}
			this.compound.Save(this.saveProjectFileDialog.FileName);
		}

		private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.saveProjectFileDialog.Filter = this.lm["VideoEntryPhoneProjectFiles"];
			if (this.saveProjectFileDialog.ShowDialog() == DialogResult.Cancel)
			{
				return;
			}
			this.compound.Save(this.saveProjectFileDialog.FileName);
		}

		private void openProjectToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.openProjectFileDialog.Filter = this.lm["VideoEntryPhoneProjectFiles"];
			if (this.openProjectFileDialog.ShowDialog() == DialogResult.Cancel)
			{
				return;
			}
			this.compound = Compound.Create(this.openProjectFileDialog.FileName);
			if (this.compound != null)
			{
				// After opening, Save writes back to the opened file.
				this.saveProjectFileDialog.FileName = this.openProjectFileDialog.FileName;
				this.EnableProjectOpenItems(true);
				this.addTreeViewItem(this.compound, null);
				return;
			}
			MessageBox.Show("Failed to Open Project, File is corrpted!", "Project Open", MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}

		private void unitListView_ItemDrag(object sender, ItemDragEventArgs e)
		{
			// The ListViewItem itself is the drag payload; DragOver and DragDrop read it back by
			// that type.
			base.DoDragDrop(e.Item, DragDropEffects.Move);
		}

		/// <summary>
		/// The casts below rely on DragOver having allowed only a matching target node for each
		/// unit type.
		/// </summary>
		private void apartmentsTreeView_DragDrop(object sender, DragEventArgs e)
		{
			Point p = this.compoundTreeView.PointToClient(new Point(e.X, e.Y));
			TreeNode nodeAt = (sender as TreeView).GetNodeAt(p);
			if (nodeAt == null)
			{
				return;
			}
			ListViewItem listViewItem = (ListViewItem)e.Data.GetData(typeof(ListViewItem));
			if (listViewItem == null)
			{
				return;
			}
			if (listViewItem.Tag is GuardUnit)
			{
				GuardUnit guardUnit = (GuardUnit)listViewItem.Tag;
				((Guard)nodeAt.Tag).Add(guardUnit);
				// Each placed unit gets the compound as its Root, and its list item is removed so
				// the same unit cannot be placed twice.
				guardUnit.Root = this.compound;
				this.addTreeViewGuardUnit(guardUnit, nodeAt);
				this.ausListview.Items.Remove(listViewItem);
				return;
			}
			else if (listViewItem.Tag is ApartmentUnit)
			{
				ApartmentUnit apartmentUnit = (ApartmentUnit)listViewItem.Tag;
				Apartment apartment = (Apartment)nodeAt.Tag;
				apartmentUnit.Apartment = apartment;
				apartmentUnit.Root = this.compound;
				apartment.Add(apartmentUnit);
				this.addTreeViewApartmentUnit(apartmentUnit, nodeAt);
				this.ausListview.Items.Remove(listViewItem);
				return;
			}
			else if (listViewItem.Tag is FrontDoorUnit)
			{
				FrontDoorUnit fduUnit = (FrontDoorUnit)listViewItem.Tag;
				((FrontDoor)nodeAt.Tag).Add(fduUnit);
				fduUnit.Root = this.compound;
				this.addTreeViewFrontDoorUnit(fduUnit, nodeAt);
				this.fdusListView.Items.Remove(listViewItem);
				return;
			}
			else if (listViewItem.Tag is CameraUnit)
			{
				CameraUnit cameraUnit = (CameraUnit)listViewItem.Tag;
				((Cameras)nodeAt.Tag).Add(cameraUnit);
				cameraUnit.Root = this.compound;
				this.addTreeViewCameraUnit(cameraUnit, nodeAt);
				this.camsListView.Items.Remove(listViewItem);
				return;
			}
			else if (listViewItem.Tag is RelayUnit)
			{
				RelayUnit relayUnit = (RelayUnit)listViewItem.Tag;
				((Relays)nodeAt.Tag).Add(relayUnit);
				relayUnit.Root = this.compound;
				this.addTreeViewRelayUnit(relayUnit, nodeAt);
				this.relayUnitslistView.Items.Remove(listViewItem);
			}
		}

		/// <summary>
		/// Starts from None, so any return that leaves Effect unchanged refuses the drop. The item
		/// needs at least three columns, otherwise SubItems[2] throws.
		/// </summary>
		private void apartmentsTreeView_DragOver(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.None;
			ListViewItem listViewItem = (ListViewItem)e.Data.GetData(typeof(ListViewItem));
			if (listViewItem == null)
			{
				return;
			}
			string thirdColumnText = listViewItem.SubItems[2].Text;
			string name = listViewItem.SubItems[1].Text;
			Point p = this.compoundTreeView.PointToClient(new Point(e.X, e.Y));
			TreeNode nodeAt = this.compoundTreeView.GetNodeAt(p);
			if (nodeAt == null)
			{
				return;
			}
			// A drag is refused when the compound already holds an object whose name matches
			// column 1.
			if (this.compound.GetObjectByName(name) != null)
			{
				e.Effect = DragDropEffects.None;
				return;
			}
			// A front door takes a unit only while it has none, so it holds at most one.
			if (nodeAt.Tag.GetType() == typeof(FrontDoor) && listViewItem.Tag is FrontDoorUnit && nodeAt.Nodes.Count == 0)
			{
				e.Effect = DragDropEffects.Move;
				return;
			}
			if (nodeAt.Tag.GetType() == typeof(Guard) && listViewItem.Tag is GuardUnit)
			{
				e.Effect = DragDropEffects.Move;
				return;
			}
			if (nodeAt.Tag.GetType() == typeof(Apartment) && (listViewItem.Tag.GetType() == typeof(ApartmentUnit) || listViewItem.Tag.GetType() == typeof(MasterChorus) || listViewItem.Tag.GetType() == typeof(PhoneUnit) || listViewItem.Tag.GetType() == typeof(HandFreeUnit)))
			{
				Apartment apartment = nodeAt.Tag as Apartment;
				// An apartment also gets the final say on whether this unit may join it.
				if (apartment.isInsertable(listViewItem.Tag as ApartmentUnit))
				{
					e.Effect = DragDropEffects.Move;
					return;
				}
				e.Effect = DragDropEffects.None;
				return;
			}
			else if (nodeAt.Tag.GetType() == typeof(Cameras) && listViewItem.Tag is CameraUnit)
			{
				e.Effect = DragDropEffects.Move;
				return;
			}
			else if (nodeAt.Tag.GetType() != typeof(Relays) || !(listViewItem.Tag is RelayUnit))
			{
				e.Effect = DragDropEffects.None;
			}
			else
			{
				e.Effect = DragDropEffects.Move;
			}
		}

		/// <summary>
		/// Column 0 is the MAC and column 1 the type; Tag keeps the unit for drag-and-drop.
		/// </summary>
		private void addBoardToListView(DigitalIntercomUnit board, ListView lv)
		{
			ListViewItem listViewItem = lv.Items.Add(board.Mac);
			listViewItem.SubItems.Add(board.Type);
			listViewItem.Tag = board;
		}


	}
}
