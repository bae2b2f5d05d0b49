/*
 * Carries the adorned element's rectangle from the start of a drag and its rectangle after the
 * drag; both are fixed once the event args are constructed.
 */
using System;
using System.Windows;

namespace EvlaZo.GameHotKey.DragControl
{
    public class ArrangementChangedEventArgs : EventArgs
    {
        #region Constructors

        public ArrangementChangedEventArgs(Rect oldArrangement, Rect newArrangement)
        {
            this.OldArrangement = oldArrangement;
            this.NewArrangement = newArrangement;
        }

        #endregion

        #region Properties

        public Rect OldArrangement { get; private set; }

        public Rect NewArrangement { get; private set; }

        #endregion
    }
}
