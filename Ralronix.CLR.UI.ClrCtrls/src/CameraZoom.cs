/*
 * A modal dialog that lets the user enter a zoom factor, check it, and return it to the caller.
 * The constructor stores the current zoom, builds the controls, disables Set and hides OK; Load
 * fills the text box with the current zoom. Typing in the box or entering it a second time enables
 * Set. Set parses the text, and only a value that parses reveals OK, which closes the dialog with
 * DialogResult.OK; the caller then reads ZoomFactor. CurrentZoomValue returns the constructor
 * value unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Ralronix.CLR.UI.ClrCtrls
{
    internal class CameraZoom : System.Windows.Forms.Form
    {

        #region private data members

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Written only by the Set handler's parse. If the parse fails, TryParse leaves it at 0.
        /// </summary>
        private double _zoomFactor = 0.0;
        private double _currentZoom = 0.0; 

        private System.Windows.Forms.Label label1;
	/// <summary>
	/// Becomes false on the first Enter or key press in the text box, so only that first Enter
	/// leaves Set disabled.
	/// </summary>
	private bool _firstTime = true;
	private int _cameraModel = -1;
       
        private System.Windows.Forms.TextBox txtZoomFactor;
        private System.Windows.Forms.Button OK;
        private System.Windows.Forms.Button Cancel;
        private System.Windows.Forms.Button setZoom;

        #endregion

        #region Constructor
        public CameraZoom( int cameraModel, double currentZoom)
        {
            //
            // Required for Windows Form Designer support
            //
	    _cameraModel = cameraModel;
            _currentZoom = currentZoom;
	    
            InitializeComponent();
	    
	    // Until Set has parsed a value, OK cannot be clicked and Cancel is the only way out.
	    setZoom.Enabled = false;
	    OK.Visible = false;
        }
        #endregion

        #region Properties

        public double ZoomFactor
        {
            get { return _zoomFactor;}
        }

        public double CurrentZoomValue
        {
            get { return _currentZoom; }
        }

        #endregion // End Properties

        #region Form event handlers
        private void CameraZoom_Load(object sender, System.EventArgs e)
        {
            // Initialize internal data
            
	    String strZfactor = _currentZoom.ToString();

            // Starting text for the box, formatted with the current culture by the parameterless
            // ToString.
            txtZoomFactor.Text = strZfactor;
	    

            // Position the focus on the cancel button. 
            // This way the user must move intentionally 
            // to other buttons.  
            Cancel.Focus();	    
        }
        #endregion
        private void OK_Click(object sender, System.EventArgs e)
        {
            
        }

        /// <summary>
        /// The first entry leaves Set disabled. Each later entry enables it without any typing, so
        /// the prefilled value can be submitted unchanged.
        /// </summary>
        private void txtZoomFactor_Enter(object sender, System.EventArgs e)
        {
                if (_firstTime == true)
                {
                    setZoom.Enabled = false;
                    _firstTime = false;
                }
                else
                {
                    setZoom.Enabled = true;
                }
        }

        /// <summary>
        /// Empty text brings up a Stop alert, disables Set and hides OK. Otherwise the text goes to
        /// the numeric parse below.
        /// </summary>
        private void setZoom_Click(object sender, System.EventArgs e)
        {

            // Make sure entry exists
            if (txtZoomFactor.Text.Length == 0)
            {
                MessageBox.Show(string.Format("Nothing entered in text box."), string.Format("Zoom Setting Alert"), 
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
                setZoom.Enabled = false;
		OK.Visible = false;
            }
            else
            {
		// Make sure the entry is numeric
		 try
                {
		    // Float style with the invariant culture: "1.5" gives 1.5 and shows OK, while "1,5"
		    // fails. On failure the box is cleared, Set is disabled and OK is hidden again. Once
		    // shown, OK stays visible until a later failed Set.
		    if (System.Double.TryParse(txtZoomFactor.Text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out _zoomFactor))
		    {
			OK.Visible = true;
		    }
		    else
		    {
				MessageBox.Show(string.Format("Zoom Factor must be a numeric value."), string.Format("Zoom Setting Alert"), 
				    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				setZoom.Enabled = false;
				txtZoomFactor.Clear();
				OK.Visible = false;
		    }
                }
                catch (System.Exception err)
                {
                    MessageBox.Show(string.Format(err.Message));
                }
            } 
        }

        /// <summary>
        /// Any key, Backspace included, enables Set and ends the first-time state.
        /// </summary>
        private void txtZoomFactor_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (_firstTime == true)
            {
                _firstTime = false;
            }
            setZoom.Enabled = true;
        }

        #region InitializeComponent
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// OK closes with DialogResult.OK. Cancel is also the form's CancelButton, so Escape closes
        /// with Cancel. There is no control box.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CameraZoom));
            this.label1 = new System.Windows.Forms.Label();
            this.txtZoomFactor = new System.Windows.Forms.TextBox();
            this.OK = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.setZoom = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(21, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Zoom Factor:";
            // 
            // txtZoomFactor
            // 
            this.txtZoomFactor.Location = new System.Drawing.Point(106, 19);
            this.txtZoomFactor.Name = "txtZoomFactor";
            this.txtZoomFactor.Size = new System.Drawing.Size(64, 20);
            this.txtZoomFactor.TabIndex = 3;
            this.txtZoomFactor.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtZoomFactor_KeyPress);
            this.txtZoomFactor.Enter += new System.EventHandler(this.txtZoomFactor_Enter);
            // 
            // OK
            // 
            this.OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OK.Location = new System.Drawing.Point(187, 48);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(75, 23);
            this.OK.TabIndex = 4;
            this.OK.Text = "OK";
            this.OK.UseVisualStyleBackColor = false;
            this.OK.Click += new System.EventHandler(this.OK_Click);
            // 
            // Cancel
            // 
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Location = new System.Drawing.Point(187, 78);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(75, 23);
            this.Cancel.TabIndex = 5;
            this.Cancel.Text = "Cancel";
            this.Cancel.UseVisualStyleBackColor = true;
            // 
            // setZoom
            // 
            this.setZoom.Location = new System.Drawing.Point(187, 17);
            this.setZoom.Name = "setZoom";
            this.setZoom.Size = new System.Drawing.Size(75, 23);
            this.setZoom.TabIndex = 6;
            this.setZoom.Text = "Set";
            this.setZoom.UseVisualStyleBackColor = true;
            this.setZoom.Click += new System.EventHandler(this.setZoom_Click);
            // 
            // CameraZoom
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.Cancel;
            this.ClientSize = new System.Drawing.Size(274, 113);
            this.ControlBox = false;
            this.Controls.Add(this.setZoom);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.OK);
            this.Controls.Add(this.txtZoomFactor);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CameraZoom";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Camera Zoom";
            this.Load += new System.EventHandler(this.CameraZoom_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
