/*
 * Flags naming track bar parts; values combine bitwise, and None selects no part.
 */
using System;
using System.Windows.Forms;

namespace Library.Forms
{
    [Flags]
    public enum TrackBarOwnerDrawParts
    {
        Channel = 4,
        None = 0,
        Thumb = 2,
        Ticks = 1
    }
}
