using System;
using System.Windows.Forms;
using Ralronix.CLR.Controller;

namespace Ralronix.CLR.UI.ClrCtrls
{
    /// <summary>
    /// Public entry of the library for a host program: looks up the localised strings and opens the
    /// internal dialogs for a given controller.
    /// </summary>
    public class ClrUI
    {
        /// <summary>
        /// The localised string of that name from Properties.Resources; the name itself when there
        /// is none.
        /// </summary>
        public static string GetLocalStr(string strName)
        {
            string str = Properties.Resources.ResourceManager.GetString(strName, Properties.Resources.Culture);
            return (null == str) ? strName : str;
        }

        /// <summary>
        /// Opens the Stare Test dialog for the controller and returns when it is closed.
        /// </summary>
        public DialogResult ShowStareTest(ClrController controller)
        {
            using (StareForm form = new StareForm())
            {
                form.Controller = controller;
                return form.ShowDialog();
            }
        }

        /// <summary>
        /// Opens the Self Test dialog for the controller. The result is Yes for a pass, No for a
        /// fail, Cancel for a user cancel or no run, Abort for a timeout and Ignore for an error.
        /// </summary>
        /// <param name="bAutoStart">Start the test at once and close the dialog when it completes</param>
        public DialogResult ShowSelfTest(ClrController controller, bool bAutoStart)
        {
            using (SelfTestForm form = new SelfTestForm(bAutoStart))
            {
                form.Controller = controller;
                return form.ShowDialog();
            }
        }

        /// <summary>
        /// Opens the Camera Zoom dialog. Returns the factor the user set when closed with OK, and
        /// currentZoom when cancelled.
        /// </summary>
        public double ShowCameraZoom(int cameraModel, double currentZoom)
        {
            using (CameraZoom form = new CameraZoom(cameraModel, currentZoom))
            {
                if (form.ShowDialog() == DialogResult.OK)
                    return form.ZoomFactor;
                return currentZoom;
            }
        }
    }
}
