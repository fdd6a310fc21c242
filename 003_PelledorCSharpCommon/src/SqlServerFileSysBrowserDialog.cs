/*
 * Modal folder picker over a SQL Server machine's file system: the tree is filled from
 * serverInstance queries, not from the local disk. The constructor lists each fixed drive with its
 * top folders, then walks the given path to preselect a folder; deeper levels load lazily, one
 * level ahead of what the user has clicked. Each node's Tag holds its full path, which the
 * read-only text box shows and SelectedNodeFolder returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Pelledor.CSharpCommon
{
    public class SqlServerFileSysBrowserDialog : Form
    {
        #region Data members

            /// <summary>
            /// Folders tree.
            /// </summary>
            private System.Windows.Forms.TreeView foldersTreeView;

            /// <summary>
            /// Folders icons.
            /// </summary>
            private ImageList imageList;
            private SqlServerInstance serverInstance;
            private System.Windows.Forms.Button OKButton;
            private System.Windows.Forms.Button cancelButton;
            private System.Windows.Forms.Label label1;
            private System.Windows.Forms.TextBox textBoxPath;
           
        #endregion

        #region Properties

            /// <summary>
            /// The selected folder path.
            /// </summary>
            public string SelectedNodeFolder
            {
                // Needs a selected node; with none selected, SelectedNode is null and this throws.
                get { return foldersTreeView.SelectedNode.Tag.ToString(); }
            }
        #endregion

        #region Constructors
            
            public SqlServerFileSysBrowserDialog(SqlServerInstance serverInstance, string path)
            {
                // Controls must exist before the tree is filled, and serverInstance must be set
                // before PopulateTreeView queries it.
                InitializeComponent();
                this.serverInstance = serverInstance;
                this.PopulateTreeView();
                this.SetDefaultNodeRootNode(path, this.foldersTreeView);
                // When the path matched no folder, nothing is selected and the text box stays
                // empty.
                if (this.foldersTreeView.SelectedNode != null)
                    this.textBoxPath.Text = this.foldersTreeView.SelectedNode.Tag.ToString();
            }
        #endregion

        #region Methods

            /// <summary>
            /// Method for populating the tree view.
            /// </summary>
            private void PopulateTreeView()
            {
                TreeNode rootNode;
                DataTable table = serverInstance.GetFixedDrives();
                string drivePath;

                foreach (DataRow row in table.Rows)
                {
                    // Drive rows hold just the letter, so "C" becomes the root tag "C:", which
                    // child tags then extend.
                    drivePath = row["drive"].ToString() + ":";
                    rootNode = foldersTreeView.Nodes.Add(drivePath);
                    rootNode.Tag = drivePath;
                    PopulateNode(rootNode);
                }
            }

            /// <summary>
            /// Method for populating the subFolders to node's folder.
            /// </summary>
            /// <param name="node">Folder node.</param>
            private void PopulateNode(TreeNode node)
            {
                // A node that already has children was loaded before, so a folder with subfolders
                // is queried only once.
                if(node.Nodes.Count > 0)
                    return;

                DataTable table= serverInstance.GetPathDirectories(node.Tag.ToString());
                if (table == null) return;

                TreeNode subNode;
                string directoryName;

                foreach (DataRow row in table.Rows)
                {
                    directoryName = row["subdirectory"].ToString();
                    subNode = node.Nodes.Add(directoryName);
                    // Tags accumulate the path: under "C:" the folder "Data" gets "C:\Data", and
                    // its child "Db" gets "C:\Data\Db".
                    subNode.Tag = node.Tag.ToString() + "\\" + directoryName;                               
                }
                
            }

            /// <summary>
            /// Populating the subFolders event handler.
            /// </summary>
            /// <param name="sender">Event sender object.</param>
            /// <param name="e">Event arguments.</param>
            private void foldersTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
            {               
                // Loading the clicked node and then each of its children one level deeper lets the
                // tree show expand markers on children that have subfolders.
                this.PopulateNode(e.Node);
                foreach (TreeNode node in e.Node.Nodes)
                    this.PopulateNode(node);

                this.textBoxPath.Text = e.Node.Tag.ToString();
              
            }

            /// <summary>
            /// Path splits at the first backslash; a path without one selects nothing. The
            /// remainder is walked under the drive the path names (its letter in either case).
            /// </summary>
            private void SetDefaultNodeRootNode(string path, TreeView tree)
            {
             
                foreach (TreeNode rootNode in tree.Nodes)
                {
                    if (path.IndexOf("\\") == -1)
                        return;
                    // For "C:\Data\Db", drive is "C:" and remainPath is "Data\Db", which is walked
                    // under the root tagged "C:".
                    string drive = path.Remove(path.IndexOf("\\"));
                    string remainPath = path.Remove(0, drive.Length + 1);
                    // Top folders of every drive are loaded, not only those of the drive the path
                    // names.
                    foreach (TreeNode subnode in rootNode.Nodes)
                        this.PopulateNode(subnode);

                    if (String.Equals(rootNode.Tag.ToString(), drive, StringComparison.OrdinalIgnoreCase))
                        this.SetDefaultNode(remainPath, rootNode);
                }
            }

            private void SetDefaultNode(string path, TreeNode node)
            {
               
                // A last segment without a trailing backslash is matched too, so "Data\Db" selects
                // "Db"; an empty path gives an empty segment, which no folder matches.
                if (path.IndexOf("\\") == -1)
                    path += "\\";

                string dir = path.Remove(path.IndexOf("\\"));
                string subpath = path.Remove(0, dir.Length + 1);


                foreach (TreeNode subnode in node.Nodes)
                {

                    // Folder names are compared case-sensitively, unlike the drive; an unmatched
                    // segment stops the walk, leaving the deepest matched folder selected.
                    if (subnode.Text == dir)
                    {
                        // Loads the matched folder and its children one level ahead, as a click
                        // does, so the next segment can be found among them.
                        this.PopulateNode(subnode);
                        foreach (TreeNode x in subnode.Nodes)
                            this.PopulateNode(x);

                        this.foldersTreeView.SelectedNode = subnode;
                        this.SetDefaultNode(subpath, subnode);
                        break;
                    }
                }
            }
        #endregion

        

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls; OK and Cancel carry DialogResult values, so either closes a modal
        /// ShowDialog with that result, and Enter and Escape trigger them through AcceptButton and
        /// CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SqlServerFileSysBrowserDialog));
            this.foldersTreeView = new System.Windows.Forms.TreeView();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.OKButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxPath = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // foldersTreeView
            // 
            this.foldersTreeView.ImageIndex = 0;
            this.foldersTreeView.ImageList = this.imageList;
            this.foldersTreeView.Location = new System.Drawing.Point(13, 10);
            this.foldersTreeView.Name = "foldersTreeView";
            this.foldersTreeView.SelectedImageIndex = 0;
            this.foldersTreeView.Size = new System.Drawing.Size(286, 249);
            this.foldersTreeView.TabIndex = 0;
            this.foldersTreeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.foldersTreeView_NodeMouseClick);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Magenta;
            this.imageList.Images.SetKeyName(0, "folder_closed");
            this.imageList.Images.SetKeyName(1, "folder_open");
            // 
            // OKButton
            // 
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKButton.Location = new System.Drawing.Point(143, 331);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 1;
            this.OKButton.Text = "&OK";
            this.OKButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(224, 331);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "&Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 283);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Selected path:";
            // 
            // textBoxPath
            // 
            this.textBoxPath.Location = new System.Drawing.Point(97, 280);
            this.textBoxPath.Name = "textBoxPath";
            this.textBoxPath.ReadOnly = true;
            this.textBoxPath.Size = new System.Drawing.Size(202, 20);
            this.textBoxPath.TabIndex = 4;
            // 
            // SqlServerFileSysBrowserDialog
            // 
            this.AcceptButton = this.OKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(311, 366);
            this.Controls.Add(this.textBoxPath);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.foldersTreeView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SqlServerFileSysBrowserDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select database destination";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Owns the ImageList, so Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
    }
}
