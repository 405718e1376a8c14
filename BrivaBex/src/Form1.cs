using System.Drawing;
using System.Windows.Forms;

namespace BrivaBex
{
    /// <summary>
    /// The status window: FormAvailableFrames colours it red when there is no valid point, yellow
    /// for low accuracy and green otherwise.
    /// </summary>
    public class Form1 : Form
    {
        public Form1()
        {
            this.Text = "Status";
            this.ClientSize = new Size(160, 100);
        }
    }
}
