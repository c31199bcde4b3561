// Stands in for InTheHand.Forms, which no registry here serves: the phone's media element prints what it plays.
// As the real one does by default, it starts playing a source that it is given.
using System;
using Xamarin.Forms;

namespace InTheHand.Forms
{
    public class MediaElement : View
    {
        Uri source;

        public Uri Source
        {
            get => source;
            set
            {
                if (value == source)
                    return;
                source = value;
                Play();
            }
        }

        public void Play()
        {
            if (Source != null)
                Console.WriteLine("media: play " + Source);
        }

        public void Pause() => Console.WriteLine("media: pause " + Source);
    }
}
