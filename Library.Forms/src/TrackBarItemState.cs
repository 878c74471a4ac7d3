/*
 * States for a track bar part, with explicit values that differ from declaration order.
 */
using System.Windows.Forms;

namespace Library.Forms
{
    public enum TrackBarItemState
    {
        Active = 3,
        Disabled = 5,
        Hot = 2,
        Normal = 1
    }
}
