using Xamarin.Forms;

namespace ElvoVia
{
    // Its rounded look is each platform's renderer's.
    public class RoundedEntry : Entry
    {
    }
}
