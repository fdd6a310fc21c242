/*
 * Windows Forms control for choosing a SQL Server, an authentication mode and credentials, and for
 * testing them. The server combo box, the authentication index and the two text boxes hold its
 * state; ConnectionString and GetSqlDBConnection read them at call time. Every change of server
 * text or selection raises databaseConnected(false), and the test button raises it with the
 * outcome, so listeners learn when a tested setting is no longer current.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.Sql;

namespace Pelledor.CSharpCommon
{
    public partial class SqlServerInstaceControl : UserControl
    {
        private const String CONNECTION_STRING_SQL_AUTHENTICATION_FORMAT =
            "Data Source={0};Initial Catalog={1}; user ID={2}; password={3}";

        private const String CONNECTION_STRING_NT_AUTHENTICATION_FORMAT =
            "Data Source={0};Initial Catalog={1}; Integrated Security=True";
        
        /// <summary>
        /// evento que represetna alteração nas opções de conexão com o banco de dados
        /// </summary>
        public event DataBaseConnected databaseConnected;

        public String configurationPath { get; set; }

        public String ServerName 
        {
            get { return this.comboBoxServers.Text; }
            set
            {
                // A missing value is added first so that it shows as an item; setting Text can
                // then raise TextChanged and so databaseConnected(false).
                if (!comboBoxServers.Items.Contains(value)) comboBoxServers.Items.Add(value);
                comboBoxServers.Text = value;
            }
        }
        public String UserName
        {
            get { return this.textBoxUsername.Text; }
            set { this.textBoxUsername.Text = value; }
        }
        public String Password 
        {
            get { return this.textBoxPassword.Text; }
            set { this.textBoxPassword.Text = value; }
        }
        /// <summary>
        /// Returns the displayed item text, not the index that the other members test.
        /// </summary>
        public String AuthenticationMode
        {
            get { return this.comboBoxAuthentication.Text; }
        }
        /// <summary>
        /// With Windows authentication and server ".", the result is "Data Source=.;Initial
        /// Catalog=master;Integrated Security=True".
        /// </summary>
        public String ConnectionString 
        {
            get 
            {
                string connection_string;
                // Index 1 is "SQL Server Authentication" by item order in InitializeComponent. Any
                // other index builds an integrated-security string.
                // The builder quotes each value, so a ; or quote in a typed value stays in it.
                if (this.comboBoxAuthentication.SelectedIndex == 1)
                    connection_string = new SqlConnectionStringBuilder {
                                                    DataSource = this.ServerName, InitialCatalog = this.initialCatalog, 
                                                    UserID = this.UserName, Password = this.Password }.ConnectionString;
                else
                    connection_string = new SqlConnectionStringBuilder {
                                                    DataSource = this.ServerName, InitialCatalog = this.initialCatalog, IntegratedSecurity = true }.ConnectionString;

                return connection_string;    
            }    
        
        }

        /// <summary>
        /// Read on each ConnectionString get, so a change affects later strings; GetSqlDBConnection
        /// does not use it.
        /// </summary>
        public String initialCatalog = "master";

        //FIELDS
        private bool ServersNamesIntilized = false;
        /// <summary>
        /// Static, so the list is shared by every instance of the control.
        /// </summary>
        private static String[] serverNames = null;

        public SqlServerInstaceControl()
        {
            this.InitializeComponent();
            // Runs after InitializeComponent so the combo box exists; selecting index 0 fires the
            // handler that disables the username and password boxes.
            this.comboBoxAuthentication.SelectedIndex = 0;
        }

        #region public methods

        /// <summary>
        /// Index 0 means Windows authentication and passes only the server text; any other index
        /// also passes the username and password.
        /// </summary>
        public SqlServerInstance GetSqlDBConnection()
        {
            SqlServerInstance sqlserver;

            // Windows authentication mode
            if (this.comboBoxAuthentication.SelectedIndex == 0)
                sqlserver = new SqlServerInstance(comboBoxServers.Text);
            // sql server authentication mode
            else
                sqlserver = new SqlServerInstance(textBoxUsername.Text, textBoxPassword.Text, comboBoxServers.Text);

            return sqlserver;
        }

        /// <summary>
        /// Success means that creating and disposing the instance threw nothing; any exception from
        /// either reaches the caller, and false is never returned.
        /// </summary>
        public bool TestConnection()
        {
            SqlServerDB sqlserver = GetSqlDBConnection();
            sqlserver.Dispose();
            return true;
        }
        #endregion

        #region events
        private void comboBoxServers_DropDown(object sender, EventArgs e)
        {
            String text = comboBoxServers.Text;

            SetServersNames();

            // se o text box for atualizado com as instancias de banco de dados segura
            // o texto atual para nao clear 
            comboBoxServers.Text = text;
        }

        private void comboBoxAuthentication_SelectedIndexChanged(object sender, EventArgs e)
        {
            // caixas de auth
            if (this.comboBoxAuthentication.SelectedIndex == 0)
                textBoxPassword.Enabled = textBoxUsername.Enabled = false;
            else
                textBoxPassword.Enabled = textBoxUsername.Enabled = true;
        }

        private void testConnectionButton_Click(object sender, EventArgs e)
        {
            String buttonText = testConnectionButton.Text;
            testConnectionButton.Text = "Checking...";
            testConnectionButton.Enabled = false;
            // The whole control is disabled while the test runs, so nothing can be edited until
            // the event listeners have run and it is re-enabled below.
            this.Enabled = false;

            bool conOK;
            try
            { 
                 // The result is ignored; only an exception marks the connection as failed.
                 TestConnection();
                 MessageBox.Show("server is connected", "Connection to : " + comboBoxServers.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                conOK = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Connection to : " + comboBoxServers.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                conOK = false;
            }

            // chama evento de atualização das configurações com o banco de dados
            if (databaseConnected != null) databaseConnected(conOK);

            this.Enabled = true;
            testConnectionButton.Enabled = true;
            testConnectionButton.Text = buttonText;
        }

        private void comboBoxServers_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing another server invalidates any earlier test.
            if (databaseConnected != null) databaseConnected(false);
        }

        private void comboBoxServers_TextChanged(object sender, EventArgs e)
        {
            if (databaseConnected != null) databaseConnected(false);
        }
        #endregion
        #region IDisposable
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region GENERATED CODE
        /// <summary>
        /// InitializeComponent never assigns this, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.GroupBox PropertiesGroupBox;
        private System.Windows.Forms.Label labelAuthentication;
        private System.Windows.Forms.ComboBox comboBoxAuthentication;
        private System.Windows.Forms.ComboBox comboBoxServers;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelUsername;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox textBoxUsername;
        private System.Windows.Forms.Button testConnectionButton;

        /// <summary>
        /// Designer layout and event wiring. The order of the authentication items sets the indices
        /// 0 and 1 that the rest of the control tests, and DropDownList keeps any other text out of
        /// that box.
        /// </summary>
        private void InitializeComponent()
        {
            this.PropertiesGroupBox = new System.Windows.Forms.GroupBox();
            this.testConnectionButton = new System.Windows.Forms.Button();
            this.labelAuthentication = new System.Windows.Forms.Label();
            this.comboBoxAuthentication = new System.Windows.Forms.ComboBox();
            this.comboBoxServers = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.labelUsername = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxUsername = new System.Windows.Forms.TextBox();
            this.PropertiesGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // PropertiesGroupBox
            // 
            this.PropertiesGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PropertiesGroupBox.Controls.Add(this.testConnectionButton);
            this.PropertiesGroupBox.Controls.Add(this.labelAuthentication);
            this.PropertiesGroupBox.Controls.Add(this.comboBoxAuthentication);
            this.PropertiesGroupBox.Controls.Add(this.comboBoxServers);
            this.PropertiesGroupBox.Controls.Add(this.label1);
            this.PropertiesGroupBox.Controls.Add(this.labelUsername);
            this.PropertiesGroupBox.Controls.Add(this.textBoxPassword);
            this.PropertiesGroupBox.Controls.Add(this.labelPassword);
            this.PropertiesGroupBox.Controls.Add(this.textBoxUsername);
            this.PropertiesGroupBox.Location = new System.Drawing.Point(3, 3);
            this.PropertiesGroupBox.Name = "PropertiesGroupBox";
            this.PropertiesGroupBox.Size = new System.Drawing.Size(246, 155);
            this.PropertiesGroupBox.TabIndex = 0;
            this.PropertiesGroupBox.TabStop = false;
            this.PropertiesGroupBox.Text = "Sql Server Properties:";
            // 
            // testConnectionButton
            // 
            this.testConnectionButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.testConnectionButton.Location = new System.Drawing.Point(128, 126);
            this.testConnectionButton.Name = "testConnectionButton";
            this.testConnectionButton.Size = new System.Drawing.Size(110, 23);
            this.testConnectionButton.TabIndex = 27;
            this.testConnectionButton.Text = "Test connection";
            this.testConnectionButton.UseVisualStyleBackColor = true;
            this.testConnectionButton.Click += new System.EventHandler(this.testConnectionButton_Click);
            // 
            // labelAuthentication
            // 
            this.labelAuthentication.AutoSize = true;
            this.labelAuthentication.Location = new System.Drawing.Point(3, 45);
            this.labelAuthentication.Name = "labelAuthentication";
            this.labelAuthentication.Size = new System.Drawing.Size(78, 13);
            this.labelAuthentication.TabIndex = 26;
            this.labelAuthentication.Text = "Authentication:";
            // 
            // comboBoxAuthentication
            // 
            this.comboBoxAuthentication.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxAuthentication.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAuthentication.FormattingEnabled = true;
            this.comboBoxAuthentication.Items.AddRange(new object[] {
            "Windows Authentication",
            "SQL Server Authentication"});
            this.comboBoxAuthentication.Location = new System.Drawing.Point(90, 46);
            this.comboBoxAuthentication.Name = "comboBoxAuthentication";
            this.comboBoxAuthentication.Size = new System.Drawing.Size(153, 21);
            this.comboBoxAuthentication.TabIndex = 25;
            this.comboBoxAuthentication.SelectedIndexChanged += new System.EventHandler(this.comboBoxAuthentication_SelectedIndexChanged);
            // 
            // comboBoxServers
            // 
            this.comboBoxServers.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxServers.FormattingEnabled = true;
            this.comboBoxServers.Location = new System.Drawing.Point(89, 18);
            this.comboBoxServers.Name = "comboBoxServers";
            this.comboBoxServers.Size = new System.Drawing.Size(154, 21);
            this.comboBoxServers.TabIndex = 24;
            this.comboBoxServers.SelectedIndexChanged += new System.EventHandler(this.comboBoxServers_SelectedIndexChanged);
            this.comboBoxServers.DropDown += new System.EventHandler(this.comboBoxServers_DropDown);
            this.comboBoxServers.TextChanged += new System.EventHandler(this.comboBoxServers_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 13);
            this.label1.TabIndex = 21;
            this.label1.Text = "Server name:";
            // 
            // labelUsername
            // 
            this.labelUsername.AutoSize = true;
            this.labelUsername.Location = new System.Drawing.Point(23, 72);
            this.labelUsername.Name = "labelUsername";
            this.labelUsername.Size = new System.Drawing.Size(58, 13);
            this.labelUsername.TabIndex = 19;
            this.labelUsername.Text = "Username:";
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxPassword.Location = new System.Drawing.Point(90, 99);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(151, 20);
            this.textBoxPassword.TabIndex = 23;
            this.textBoxPassword.UseSystemPasswordChar = true;
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(25, 98);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(56, 13);
            this.labelPassword.TabIndex = 20;
            this.labelPassword.Text = "Password:";
            // 
            // textBoxUsername
            // 
            this.textBoxUsername.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxUsername.Location = new System.Drawing.Point(90, 73);
            this.textBoxUsername.Name = "textBoxUsername";
            this.textBoxUsername.Size = new System.Drawing.Size(152, 20);
            this.textBoxUsername.TabIndex = 22;
            // 
            // SqlServerInstaceControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PropertiesGroupBox);
            this.MinimumSize = new System.Drawing.Size(252, 161);
            this.Name = "SqlServerInstaceControl";
            this.Size = new System.Drawing.Size(252, 161);
            this.PropertiesGroupBox.ResumeLayout(false);
            this.PropertiesGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
