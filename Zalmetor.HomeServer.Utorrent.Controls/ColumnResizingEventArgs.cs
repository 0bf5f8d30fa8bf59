/*
 * Carries the index of a column about to be resized, and inherits Cancel so a handler can stop
 * that resize.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Zalmetor.HomeServer.Utorrent.Controls
{
    internal class ColumnResizingEventArgs : CancelEventArgs
    {
        private int _columnIndex;
        public int ColumnIndex 
        {
            get
            {
                return _columnIndex;
            }
        }

        public ColumnResizingEventArgs(int columnIndex)
        {
            _columnIndex = columnIndex;
        }
    }
}
