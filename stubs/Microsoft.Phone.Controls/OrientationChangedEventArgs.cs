// Stand-in for the Windows Phone SDK's Microsoft.Phone.Controls, which no registry serves:
// only the page orientation and the event arguments that BRARIBEXBubbleHint.OnOrientationChanged takes.
using System;

namespace Microsoft.Phone.Controls
{
    public enum PageOrientation
    {
        Portrait,
        LandscapeLeft,
        LandscapeRight,
    }

    public class OrientationChangedEventArgs : EventArgs
    {
        public OrientationChangedEventArgs(PageOrientation orientation) {
            Orientation = orientation;
        }

        public PageOrientation Orientation { get; private set; }
    }
}
