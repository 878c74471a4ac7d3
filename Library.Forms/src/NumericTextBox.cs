using System;
using System.Windows.Forms;

namespace Library.Forms
{
    public class NumericTextBox : System.Windows.Forms.TextBox
    {
      private bool allowSpace = false;

      // This is the public Read property, so the API knows what
      // integer we obtained, but can't set it.
      public int IntValue
      {
         // Throws when the text is empty, a lone '.', or holds a decimal point.
         get { return int.Parse(this.Text); }
      }

      public decimal DecimalValue
      {
          // Throws on empty text, a lone '.', or more than one '.'.
          get { return decimal.Parse(this.Text); }
      }

      // This is the public Read/Write property, so the API knows if
      // we allow space(s) as input.
      public bool AllowSpace
      {
         get { return allowSpace; }
         set { allowSpace = value; }
      }

      protected override void OnKeyPress(KeyPressEventArgs e)
      {

         // The base method must be called first so the event is
         // passed to its registered listeners.
         base.OnKeyPress (e);

         // We explicitly handle only the case where Char.IsDigit
         // evaluates to FALSE.  We cannot simply test Char.IsLetter
         // or Char.IsControl because we want to ignore any other
         // special characters.
         if( !char.IsDigit (e.KeyChar)  )
         {
            // The '.' character is just what we are looking for.
            if( e.KeyChar == '.' )
            {
               // Only one '.' passes; a '.' inside the selection is typed over.
               e.Handled = this.Text.Remove(this.SelectionStart, this.SelectionLength).IndexOf('.') >= 0;
               return;
            }
            else if( e.KeyChar == '\b' )
            {
                // Backspace must pass, or the user could not delete characters.
                return;
            }

            // The AllowSpace property just wants to play nice.
            if( allowSpace && e.KeyChar == ' ' )
            {
               // Spaces inside the text make both value properties throw.
               return;
            }

            // At this point, we have a character that we do not
            // like, so we must set the KeyPressEventArgs.Handled
            // property so the character is ignored.
            e.Handled = true;
         }
      }

    }
}
