// Stand-in for Revit 2013's API (Autodesk.Revit.UI.Events): arguments of the Idling event.
using System;

namespace Autodesk.Revit.UI.Events
{
    /// <summary>Arguments of UIApplication.Idling.</summary>
    public class IdlingEventArgs : EventArgs
    {
        internal bool RaiseWithoutDelay { get; private set; }

        /// <summary>Asks the host to raise Idling again at once rather than after the usual pause.</summary>
        public void SetRaiseWithoutDelay()
        {
            RaiseWithoutDelay = true;
        }
    }
}
