/*
 * Registration dialog: the typed key is trimmed, refused when empty, and handed to
 * AppContext.Registration.Register. A true result closes the form; false shows a message and
 * leaves it open for another try. Purchase opens the purchase help topic.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using XSpider.Services;

namespace XSpider
{
    /// <summary>
    /// Shown at start while the copy is not registered; closing it goes on to the template form.
    /// </summary>
    public class frmRegister : Form
    {
        #region Private Members

        private Label label1;
        private TextBox txtRegistrationKey;
        private Button cmdRegister;
        private Button cmdPurchase;
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Constructor

        public frmRegister()
        {
            InitializeComponent();
        }

        #endregion

        #region Event/Handlers

        private void cmdRegister_Click(object sender, EventArgs e)
        {
            // Leading and trailing spaces are dropped before the key is checked and registered.
            string key = txtRegistrationKey.Text.Trim();
            if (string.IsNullOrEmpty(key))
            {
                MessageBox.Show("Registration key is not specified", "Spider");
                return;
            }

            // The form closes only on success, so a rejected key can be corrected in place.
            if (AppContext.Registration.Register(key))
            {
                Close();
            }
            else
            {
                MessageBox.Show("Registration key is not valid", "Spider");
            }
        }

        private void cmdPurchase_Click(object sender, EventArgs e)
        {
            Utility.ShowHelp(this, EnumHelpTopic.Purchase);
        }

        #endregion

        #region Initialize Component

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a fixed-size dialog centered on screen, with Register as the AcceptButton so
        /// Enter presses it.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.txtRegistrationKey = new TextBox();
            this.cmdRegister = new Button();
            this.cmdPurchase = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Text = "Registration Key";
            // 
            // txtRegistrationKey
            // 
            this.txtRegistrationKey.Location = new System.Drawing.Point(110, 12);
            this.txtRegistrationKey.Name = "txtRegistrationKey";
            this.txtRegistrationKey.Size = new System.Drawing.Size(260, 20);
            this.txtRegistrationKey.TabIndex = 0;
            // 
            // cmdRegister
            // 
            this.cmdRegister.Location = new System.Drawing.Point(214, 44);
            this.cmdRegister.Name = "cmdRegister";
            this.cmdRegister.Size = new System.Drawing.Size(75, 24);
            this.cmdRegister.TabIndex = 1;
            this.cmdRegister.Text = "Register";
            this.cmdRegister.Click += new System.EventHandler(this.cmdRegister_Click);
            // 
            // cmdPurchase
            // 
            this.cmdPurchase.Location = new System.Drawing.Point(295, 44);
            this.cmdPurchase.Name = "cmdPurchase";
            this.cmdPurchase.Size = new System.Drawing.Size(75, 24);
            this.cmdPurchase.TabIndex = 2;
            this.cmdPurchase.Text = "Purchase";
            this.cmdPurchase.Click += new System.EventHandler(this.cmdPurchase_Click);
            // 
            // frmRegister
            // 
            this.AcceptButton = this.cmdRegister;
            this.ClientSize = new System.Drawing.Size(384, 80);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtRegistrationKey);
            this.Controls.Add(this.cmdRegister);
            this.Controls.Add(this.cmdPurchase);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "frmRegister";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Register";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
