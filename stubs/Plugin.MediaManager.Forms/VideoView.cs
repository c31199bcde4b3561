// Stands in for Plugin.MediaManager.Forms, which no registry here serves: the surface that the phone's player
// draws on, here a plain view.
using Xamarin.Forms;

namespace Plugin.MediaManager.Forms
{
    public class VideoView : View
    {
    }
}
