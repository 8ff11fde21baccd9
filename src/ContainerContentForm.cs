/*
 * Shows the objects of one container in tabs, each tab holding a property grid for the public key,
 * private key, certificate or secret key. The objects come through the constructor or the
 * properties. Load reads them once, so they must be set before the form is shown. On Load, each
 * tab whose object is null is removed, and each other grid gets a presentation wrapper from
 * PresentationHelper or CertificatePresentation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Net.Sf.Pkcs11.Wrapper;

namespace DradaLor
{
    public class ContainerContentForm : Form
    {
        private IContainer components;
        private TabControl tabControl;
        private TabPage privateKeyTab;
        private TabPage publicKeyTab;
        private TabPage certificateTab;
        private TabPage secretKeyTab;
        private PropertyGrid pgPrivateKey;
        private PropertyGrid pgPublicKey;
        private PropertyGrid pgCertificate;
        private PropertyGrid pgSecretKey;
        private ImageList tabsImageList;

        public Net.Sf.Pkcs11.KeyPair KeyPair { get; set; }
        public Net.Sf.Pkcs11.Objects.X509PublicKeyCertificate Certificate { get; set; }
        public Net.Sf.Pkcs11.Objects.SecretKey SecretKey { get; set; }

        public ContainerContentForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to this() so the controls exist before the properties are assigned. Any of the
        /// three arguments may be null.
        /// </summary>
        public ContainerContentForm(Net.Sf.Pkcs11.KeyPair keyPair, Net.Sf.Pkcs11.Objects.X509PublicKeyCertificate certificate, Net.Sf.Pkcs11.Objects.SecretKey secretKey)
            : this()
        {
            this.KeyPair = keyPair;
            this.Certificate = certificate;
            this.SecretKey = secretKey;
        }

        private void ContainerContentForm_Load(object sender, EventArgs e)
        {
            // Built only when KeyPair is set. It is read only inside the non-null KeyPair branch
            // below.
            KeyPairPresentation keyPairPres = null;

            if (KeyPair != null)
                keyPairPres = PresentationHelper.GetKeyPairPresentation(KeyPair);

            if (Certificate == null)
                this.tabControl.TabPages.Remove(certificateTab);
            else
                this.pgCertificate.SelectedObject = new CertificatePresentation(Certificate);

            if (KeyPair == null)
            {
                this.tabControl.TabPages.Remove(privateKeyTab);
                this.tabControl.TabPages.Remove(publicKeyTab);
            }
            else
            {
                // A key pair may carry just one half. Only the tab for the missing half is
                // dropped.
                if (KeyPair.PublicKey == null)
                    this.tabControl.TabPages.Remove(publicKeyTab);
                else
                    this.pgPublicKey.SelectedObject = keyPairPres.PublicKeyPresentation;

                if (KeyPair.PrivateKey == null)
                    this.tabControl.TabPages.Remove(privateKeyTab);
                else
                    this.pgPrivateKey.SelectedObject = keyPairPres.PrivateKeyPresentation;
            }

            if (SecretKey == null)
                this.tabControl.TabPages.Remove(secretKeyTab);
            else
                this.pgSecretKey.SelectedObject = PresentationHelper.GetSecretKeyPresentation(SecretKey);

            // On Unix or macOS, the workaround runs when fewer than two tabs remain, for example
            // when only the certificate tab is left.
            if (KernelUtil.IsUnix || KernelUtil.IsMacOs)
            {
                if (tabControl.TabPages.Count < 2)
                    FixTabPageDisplayBug();
            }
        }

        /// <summary>
        /// Adds a temporary tab keyed "1", selects it, then removes it, which moves the selection
        /// back onto a remaining page.
        /// </summary>
        private void FixTabPageDisplayBug()
        {
            tabControl.TabPages.Add("1", "1");
            tabControl.SelectTab("1");
            tabControl.TabPages.RemoveByKey("1");
        }

        /// <summary>
        /// components owns tabsImageList, so it is released here along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ContainerContentForm));
            this.tabControl = new TabControl();
            this.publicKeyTab = new TabPage();
            this.pgPublicKey = new PropertyGrid();
            this.privateKeyTab = new TabPage();
            this.pgPrivateKey = new PropertyGrid();
            this.certificateTab = new TabPage();
            this.pgCertificate = new PropertyGrid();
            this.secretKeyTab = new TabPage();
            this.pgSecretKey = new PropertyGrid();
            this.tabsImageList = new ImageList(this.components);
            this.tabControl.SuspendLayout();
            this.publicKeyTab.SuspendLayout();
            this.privateKeyTab.SuspendLayout();
            this.certificateTab.SuspendLayout();
            this.secretKeyTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.publicKeyTab);
            this.tabControl.Controls.Add(this.privateKeyTab);
            this.tabControl.Controls.Add(this.certificateTab);
            this.tabControl.Controls.Add(this.secretKeyTab);
            this.tabControl.ImageList = this.tabsImageList;
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // publicKeyTab
            // 
            resources.ApplyResources(this.publicKeyTab, "publicKeyTab");
            this.publicKeyTab.Controls.Add(this.pgPublicKey);
            this.publicKeyTab.Name = "publicKeyTab";
            this.publicKeyTab.UseVisualStyleBackColor = true;
            // 
            // pgPublicKey
            // 
            resources.ApplyResources(this.pgPublicKey, "pgPublicKey");
            this.pgPublicKey.Name = "pgPublicKey";
            this.pgPublicKey.PropertySort = PropertySort.Categorized;
            this.pgPublicKey.ToolbarVisible = false;
            // 
            // privateKeyTab
            // 
            resources.ApplyResources(this.privateKeyTab, "privateKeyTab");
            this.privateKeyTab.Controls.Add(this.pgPrivateKey);
            this.privateKeyTab.Name = "privateKeyTab";
            this.privateKeyTab.UseVisualStyleBackColor = true;
            // 
            // pgPrivateKey
            // 
            resources.ApplyResources(this.pgPrivateKey, "pgPrivateKey");
            this.pgPrivateKey.Name = "pgPrivateKey";
            this.pgPrivateKey.PropertySort = PropertySort.Categorized;
            this.pgPrivateKey.ToolbarVisible = false;
            // 
            // certificateTab
            // 
            resources.ApplyResources(this.certificateTab, "certificateTab");
            this.certificateTab.Controls.Add(this.pgCertificate);
            this.certificateTab.Name = "certificateTab";
            this.certificateTab.UseVisualStyleBackColor = true;
            // 
            // pgCertificate
            // 
            resources.ApplyResources(this.pgCertificate, "pgCertificate");
            this.pgCertificate.Name = "pgCertificate";
            this.pgCertificate.PropertySort = PropertySort.Categorized;
            this.pgCertificate.ToolbarVisible = false;
            // 
            // secretKeyTab
            // 
            resources.ApplyResources(this.secretKeyTab, "secretKeyTab");
            this.secretKeyTab.Controls.Add(this.pgSecretKey);
            this.secretKeyTab.Name = "secretKeyTab";
            this.secretKeyTab.UseVisualStyleBackColor = true;
            // 
            // pgSecretKey
            // 
            resources.ApplyResources(this.pgSecretKey, "pgSecretKey");
            this.pgSecretKey.Name = "pgSecretKey";
            this.pgSecretKey.PropertySort = PropertySort.Categorized;
            this.pgSecretKey.ToolbarVisible = false;
            // 
            // tabsImageList
            // 
            this.tabsImageList.ImageStream = (ImageListStreamer)resources.GetObject("tabsImageList.ImageStream");
            this.tabsImageList.TransparentColor = Color.Transparent;
            this.tabsImageList.Images.SetKeyName(0, "certificates.png");
            this.tabsImageList.Images.SetKeyName(1, "keys.png");
            // 
            // ContainerContentForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoValidate = AutoValidate.EnableAllowFocusChange;
            this.Controls.Add(this.tabControl);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ContainerContentForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.ContainerContentForm_Load);
            this.tabControl.ResumeLayout(false);
            this.publicKeyTab.ResumeLayout(false);
            this.privateKeyTab.ResumeLayout(false);
            this.certificateTab.ResumeLayout(false);
            this.secretKeyTab.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }

}
