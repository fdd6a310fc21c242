/*
 * Holds the state and the designer-built controls of the main window of a Windows Forms
 * configurator for digital intercom units. The window keeps references to the project model (a
 * unit factory, a unit collection and a compound), to the apartment, guard and units currently
 * being edited, and to a few view settings. The controls include the menus, toolbars, compound
 * tree, unit list views, tab pages, IP address editors and a project browser view. Dispose
 * releases the form's component container before handing teardown to the Form base class.
 */
#region Using Directives

using System;
using Pelledor.CSharpCommon;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using DigitalIntercomLib;
using DigitalIntercomLib.Units;
using IPAddressControlLib;
using System.Media;
using System.Runtime.InteropServices;

#endregion Using Directives

namespace VideoEntryPhoneConfigurator
{
    public partial class MainForm : Form, IProgress, IMultiLanguageForm
    {
         
        #region Private Constants

        /// <summary>
        /// Uses the OpenFileDialog/SaveFileDialog filter format of alternating description and
        /// pattern entries split by "|". That gives two choices: *.veprj files first, then every
        /// file.
        /// </summary>
        private const string FILE_DIALOG_FILTER = "Video Entry Phone Project Files|*.veprj|All Files|*.*";
        /// <summary>
        /// The escaped \" counts as one character, so this holds 16 characters: straight double
        /// quote, period, left single curly quote, plus, minus, underscore, comma, semicolon,
        /// colon, slash, caret, hash, opening bracket, a space, closing bracket and left double
        /// curly quote. Because it is const, its value is compiled into each place that reads it.
        /// </summary>
        private const string allowedChars = "\".‘+-_,;:/^#[ ]“";

        #endregion Private Constants

        #region Private Variables


        
        /// <summary>
        /// Reference fields like this one start as null and stay null until assigned, so code that
        /// reads the model must not run before they are set.
        /// </summary>
        private DigitalIntercomUnitsFactory unitsFactory;
        private DigitalIntercomUnitsCollection unitsCollection;
        /// <summary>
        /// Root of the edited model, as shown by the tree view, tab pages and list views declared
        /// below.
        /// </summary>
        private Compound compound;
        /// <summary>
        /// The current* fields hold the objects selected for editing, one per kind (front door
        /// unit, apartment unit, apartment, guard, camera unit). Each is null until a selection of
        /// that kind is made.
        /// </summary>
        private FrontDoorUnit currentFDU;
        private ApartmentUnit currentAU;
        private Apartment currentApartment;
        private Guard currentGuard;
        private CameraUnit currentCU;
        /// <summary>
        /// A Font holds an unmanaged GDI handle, so whichever code assigns this field also decides
        /// when that handle is released.
        /// </summary>
        private Font markedApartmentNodeFont;
        /// <summary>
        /// Null until assigned, and its length is fixed when the array is created. Indexing it
        /// needs a valid index, otherwise IndexOutOfRangeException is thrown.
        /// </summary>
        private bool[] enabledTabs;

        /// <summary>
        /// Fully qualified to make clear it comes from Pelledor.CSharpCommon.
        /// </summary>
        private Pelledor.CSharpCommon.LanguageManager lm;

        /// <summary>
        /// A bool field starts as false, so this flag is off until code sets it.
        /// </summary>
        private bool displayAllUnits;
        /// <summary>
        /// Starts at 0. A ToolStripComboBox uses -1 for "no selection", so restoring a stored index
        /// must stay within the combo box's item count.
        /// </summary>
        private int searchBoardsChoiceComboBoxIndex;
        /// <summary>
        /// Starts as null, so code that reads or deletes the path has to handle the case where it
        /// was never assigned.
        /// </summary>
        private string printTempFile;

        #endregion
        /// <summary>
        /// The three strip fields are the window's main menu bar, toolbar and status bar. The
        /// ToolStripMenuItem and ToolStripSeparator fields that follow are entries placed on these
        /// strips or on the context menus.
        /// </summary>
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem configurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem settinToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newProjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openProjectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printToolStripMenuItem;
        /// <summary>
        /// Project-level commands: close, plus download and upload for every unit in the
        /// collection.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem closeProjectMenuItem;
        private System.Windows.Forms.ToolStripMenuItem downloadAllUnitsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem uploadAllUnitsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem languageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem aboatToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem saveProjectMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem exitMenuItem;
        /// <summary>
        /// The compound tree. Its nodes take icons from treeViewImageList, and
        /// markedApartmentNodeFont is available for giving some nodes a different look.
        /// </summary>
        private System.Windows.Forms.TreeView compoundTreeView;
        /// <summary>
        /// Shown in the status strip. A ToolStripProgressBar clamps nothing by itself: assigning
        /// Value outside Minimum..Maximum throws ArgumentOutOfRangeException.
        /// </summary>
        private System.Windows.Forms.ToolStripProgressBar progressBar;
        /// <summary>
        /// The ContextMenuStrip fields each become a right-click menu only once assigned to a
        /// control's ContextMenuStrip property or shown by code. Declaring them attaches nothing.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip apartmentEditContextMenu;
        private System.Windows.Forms.ToolStripMenuItem addToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem floorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem frontDoorToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip buildingsTreeViewContextMenu;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem buildingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem frontDoorToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem7;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem8;
        private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip apartmentItemContextMenu;
        private System.Windows.Forms.ToolStripMenuItem apartmnetRemoveMenuItem;
        private System.Windows.Forms.ToolStripMenuItem apartmentToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip fduButtonContextMenu;
        private System.Windows.Forms.ToolStripMenuItem removeFduButtonMenuItem;
        /// <summary>
        /// Both dialogs return a path only when ShowDialog returns DialogResult.OK. Their Filter
        /// can use FILE_DIALOG_FILTER.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog openProjectFileDialog;
        private System.Windows.Forms.SaveFileDialog saveProjectFileDialog;
        private System.Windows.Forms.ToolStripButton newProjectButton;
        private System.Windows.Forms.ToolStripButton saveButton;
        private System.Windows.Forms.ToolStripButton openButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ContextMenuStrip unitContextMenu;
        private System.Windows.Forms.ToolStripMenuItem removeUnitMenuItem;
        private System.Windows.Forms.ToolStripMenuItem downloadMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem downloadUnitConfigMenuItem;
        /// <summary>
        /// An ImageList scales every image to its one ImageSize, and tree nodes refer to images by
        /// index or key into it.
        /// </summary>
        private System.Windows.Forms.ImageList treeViewImageList;
        private System.Windows.Forms.ToolStripMenuItem connectMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        /// <summary>
        /// The ColumnHeader fields after each ListView are that list's columns. A ListViewItem
        /// shows its SubItems in column order, so items must be built in the same order as the
        /// headers.
        /// </summary>
        private System.Windows.Forms.ListView auFdusListView;
        private System.Windows.Forms.ColumnHeader FDUNo;
        private System.Windows.Forms.ColumnHeader FDUText;
        private System.Windows.Forms.ColumnHeader FDUType;
        private System.Windows.Forms.ColumnHeader cameraNo;
        private System.Windows.Forms.ColumnHeader cameraText;
        private System.Windows.Forms.ColumnHeader CameraUnit;
        private System.Windows.Forms.ListView auIntercomListView;
        private System.Windows.Forms.ColumnHeader AUNo;
        private System.Windows.Forms.ColumnHeader IntercomText;
        private System.Windows.Forms.ColumnHeader ApartmentUnit;
        private System.Windows.Forms.ListView auOutercomsListView;
        private System.Windows.Forms.ColumnHeader ApNo;
        private System.Windows.Forms.ColumnHeader ApText;
        private System.Windows.Forms.ColumnHeader ApartmentColumnHeader;
        private System.Windows.Forms.ToolStripMenuItem disconnectUnitMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem downloadFirmwareMenuItem;
        private System.Windows.Forms.ToolStripMenuItem notesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem scanNetworkToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripMenuItem updateFirmwareToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem updateAllFirmawareToolStripMenuItem;
        /// <summary>
        /// A combo box hosted on the toolbar. Its selected index can be kept in
        /// searchBoardsChoiceComboBoxIndex.
        /// </summary>
        private System.Windows.Forms.ToolStripComboBox searchBoardsChoiceComboBox;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        /// <summary>
        /// A ToolStripSplitButton raises ButtonClick for its main face and shows a drop-down for
        /// its arrow, so the two parts can run different actions.
        /// </summary>
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitButton1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// The tab pages below live in this TabControl. Removing a TabPage from TabPages hides it
        /// entirely, while TabPage.Enabled does not prevent the user from selecting the tab.
        /// </summary>
        private System.Windows.Forms.TabControl configTabs;
        private System.Windows.Forms.TabPage unitsTabPage;
        private System.Windows.Forms.TableLayoutPanel unitsTableLayoutPanel;
        private System.Windows.Forms.Label AvailableRelaysCaption;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView relayUnitslistView;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ColumnHeader columnHeader10;
        private System.Windows.Forms.ListView camsListView;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ListView fdusListView;
        private System.Windows.Forms.ColumnHeader Code;
        private System.Windows.Forms.ColumnHeader Type;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ListView ausListview;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        /// <summary>
        /// Editing pages: front door buttons, apartment, apartment unit and camera.
        /// </summary>
        private System.Windows.Forms.TabPage fduButtonsTabPage;
        private System.Windows.Forms.TabPage apartmentTabPage;
        private System.Windows.Forms.GroupBox ApartmentPropertiesGroupBox;
        private System.Windows.Forms.Label floorLabel;
        private System.Windows.Forms.Label apartmentLabel;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label buildingLabel;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.TabPage auTabPage;
        private System.Windows.Forms.TabPage camTabPage;
        private System.Windows.Forms.ToolStripMenuItem connectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem connectAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        private System.Windows.Forms.ToolStripMenuItem disconnectMenuItem;
        private System.Windows.Forms.ToolStripMenuItem disconnectAllMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator14;
        private System.Windows.Forms.ColumnHeader columnHeader26;
        private System.Windows.Forms.ColumnHeader columnHeader25;
        private System.Windows.Forms.ColumnHeader columnHeader24;
        private System.Windows.Forms.ColumnHeader columnHeader23;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.ListView apartmentCamerasListView;
        private System.Windows.Forms.ColumnHeader columnHeader12;
        private System.Windows.Forms.ColumnHeader columnHeader13;
        private System.Windows.Forms.Label apartmentCamsLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.ListView fduButtonsListView;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        private System.Windows.Forms.GroupBox FduProperties;
        /// <summary>
        /// IPAddressControl comes from IPAddressControlLib. The IP editors for front door,
        /// apartment and camera units and for the internet gateway each have their own Set button
        /// or label beside them.
        /// </summary>
        private IPAddressControlLib.IPAddressControl fduIPAdrsControl;
        private System.Windows.Forms.Label fduIPAdrsCaption;
        private System.Windows.Forms.Button fduSetIPButton;
        private System.Windows.Forms.Label fduUnitsLabel;
        private System.Windows.Forms.Label fduUnitsCaption;
        private System.Windows.Forms.Label fduFWVersionLabel;
        private System.Windows.Forms.Label fduFWVersionCaption;
        private System.Windows.Forms.Label fduTypeLabel;
        private System.Windows.Forms.Label fduTypeCaption;
        private System.Windows.Forms.Label fduMacLabel;
        private System.Windows.Forms.Label fduMacCaption;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.GroupBox groupBox6;
        private IPAddressControlLib.IPAddressControl auIpAddressControl;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label auFWVersionLabel;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label auSubnetMaskLabel;
        private System.Windows.Forms.Label auTypeLabel;
        private System.Windows.Forms.Label auMacLabel;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label15;
        /// <summary>
        /// Reset commands come in three scopes: whole configuration, all units and a single unit,
        /// the last one from the unit context menu.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem resetConfigurationMenuItem;
        private System.Windows.Forms.ToolStripMenuItem resetAllConfigurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem resetUnitConfigurationMenuItem;
        /// <summary>
        /// Resident first and last name boxes. TextBox.Text is never null: an empty box gives an
        /// empty string.
        /// </summary>
        private System.Windows.Forms.TextBox residentFirstNameTextBox;
        private System.Windows.Forms.Label residentNameLabel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripMenuItem apartmentDownloadConfigurationMenuItem;
        private System.Windows.Forms.ToolStripMenuItem apartmentRenameMenuItem;
        private System.Windows.Forms.ToolStripMenuItem compoundItemRenameMenuItem;
        private System.Windows.Forms.Label residentLastNameLabel;
        private System.Windows.Forms.TextBox residentLastNameTextBox;
        private System.Windows.Forms.ToolStripMenuItem camerasMenuItem;
        private System.Windows.Forms.ToolStripMenuItem relaysMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addBuildingRelaysMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addBuildingCamerasMenuItem;
        private System.Windows.Forms.GroupBox cuProperties;
        private IPAddressControlLib.IPAddressControl cuIPAddressControl;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button setCuIPAddress;
        private System.Windows.Forms.Label cuFwVersionLabel;
        private System.Windows.Forms.Label cuFWVersion;
        private System.Windows.Forms.Label cuMacAddress;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator15;
        /// <summary>
        /// Date and time commands in the same three scopes: main menu, all units and the single
        /// unit from its context menu.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem setDateTimeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setAllDateTimeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setUnitCurrentDateContextMenu;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator16;
        /// <summary>
        /// Group for properties of a unit type identified only by these two letters. It holds the
        /// internet gateway IP editor and its Set button.
        /// </summary>
        private System.Windows.Forms.GroupBox MCPropertiesGroupBox;
        private System.Windows.Forms.Label label5;
        private IPAddressControlLib.IPAddressControl internetGatewayIPControl;
        private System.Windows.Forms.ListView apartmentRelaysListView;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ListView apartmentFdusListView;
        private System.Windows.Forms.ColumnHeader columnHeader15;
        private System.Windows.Forms.ColumnHeader columnHeader16;
        private System.Windows.Forms.ColumnHeader columnHeader17;
        private System.Windows.Forms.Label apartmentRelaysLabel;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label aparmentsAUlabel;
        private System.Windows.Forms.ListView insideIntercomListview;
        private System.Windows.Forms.ColumnHeader columnHeader11;
        private System.Windows.Forms.ColumnHeader columnHeader18;
        /// <summary>
        /// Two status labels sit beside the progress bar. Updates coming from a worker thread must
        /// be marshalled with Invoke, because ToolStrip items belong to the UI thread.
        /// </summary>
        private System.Windows.Forms.ToolStripStatusLabel progressLabel;
        private System.Windows.Forms.ToolStripMenuItem printPreviewToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton printButton;
        private System.Windows.Forms.ToolStripButton printPreviewButton;
        private System.Windows.Forms.ToolStripStatusLabel progressStatusLabel;
        /// <summary>
        /// Context menus for the apartment's relay and camera lists, each with a single remove
        /// entry.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip ApartmentRelaysContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem RemoveItemFromApMenuItem;
        private System.Windows.Forms.ContextMenuStrip ApartmentCameraContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem removeApartmentCamMenuItem;
        private System.Windows.Forms.ColumnHeader columnHeader14;
        /// <summary>
        /// A WebBrowser control wraps an ActiveX browser and needs an STA thread, which Windows
        /// Forms applications normally run on.
        /// </summary>
        private System.Windows.Forms.WebBrowser projectWebBrowser;
        /// <summary>
        /// One menu item for each of six interface languages. The form implements
        /// IMultiLanguageForm and has the LanguageManager field lm.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem englishToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem italianToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem germanToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem frenchToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem portugueseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem spanishToolStripMenuItem;
        private System.Windows.Forms.Button buttonSetGatewayIP;
        /// <summary>
        /// Written with the short type name, which the using directive for System.Windows.Forms
        /// resolves to the same ToolStripMenuItem type as the fully qualified fields above.
        /// </summary>
        private ToolStripMenuItem guardToolStripMenuItem;

        /// <summary>
        /// Called with disposing set to true from Dispose() and with false from the finalizer. When
        /// it is false, other managed objects may already be finalized and must not be touched, so
        /// only base.Dispose runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The null check covers a form whose component container was never created, for
            // example when the designer added no components that need one.
            if (disposing && components != null)
            {
                // Disposing the container disposes every component registered in it, for example
                // timers, image lists or context menus the designer placed there.
                components.Dispose();
            }
            // Always runs, whatever the branch above did, so that Form releases its window handle
            // and disposes the child controls in its Controls collection.
            base.Dispose(disposing);
        }
    }
}
