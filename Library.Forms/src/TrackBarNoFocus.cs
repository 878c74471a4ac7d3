using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Library.Forms
{
    public class TrackBarNoFocus : TrackBar
    {
        // These are P/Invoke declarations, so we can send messages to Windows
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr windowHandle, uint message, int wParam, int lParam);

        /// <summary>
        /// The focus rectangle is hidden again each time focus arrives, because the base handler
        /// runs first and may show the cues again.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // WM_UPDATEUISTATE = 0x128 = 296
            // UIS_SET = 1
            // UISF_HIDEFOCUS = 0x01
            SendMessage(this.Handle, 0x128, MakeParam(1, 1), 0);
        }

        /// <summary>
        /// Packs two 16-bit values into one message parameter. For example, MakeParam(1, 1) gives
        /// 0x00010001: UIS_SET in the low word and UISF_HIDEFOCUS in the high word.
        /// </summary>
        private static int MakeParam(int lowWord, int highWord)
        {
            return ((highWord << 16) | (lowWord & 0xffff));
        }
    }
}
