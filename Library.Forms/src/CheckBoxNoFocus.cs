/*
 * A CheckBox whose ShowFocusCues is always false, so no focus rectangle is drawn.
 */
using System.Windows.Forms;

namespace Library.Forms
{
    public class CheckBoxNoFocus : CheckBox
    {
        protected override bool ShowFocusCues
        {
            get
            {
                return false;
            }
        }
    }
}
