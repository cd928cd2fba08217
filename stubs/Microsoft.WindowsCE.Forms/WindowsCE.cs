// Stand-in for Microsoft.WindowsCE.Forms, the Windows Mobile device's own assembly, which no
// package registry serves. It holds only the members the forms use: there is no soft keyboard to
// raise, and the orientation is read from the shape of the primary screen.
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
    public enum ScreenOrientation
    {
        Angle0 = 0,
        Angle90 = 90,
        Angle180 = 180
    }

    public static class SystemSettings
    {
        /// <summary>
        /// A screen wider than tall reads as Angle90, any other as Angle0.
        /// </summary>
        public static ScreenOrientation ScreenOrientation
        {
            get
            {
                System.Drawing.Rectangle r = Screen.PrimaryScreen.Bounds;
                return r.Width > r.Height ? ScreenOrientation.Angle90 : ScreenOrientation.Angle0;
            }
        }
    }

    /// <summary>
    /// The soft input panel. Enabled only holds the value it is given.
    /// </summary>
    public class InputPanel
    {
        private bool enabled;

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }
    }
}
