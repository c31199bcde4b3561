/*
 * Builds the app with Home as its main page.
 */
using ElvoVia.Pages;
using Xamarin.Forms;

namespace ElvoVia
{
    public class App : Application
    {
        public App()
        {
            MainPage = new Home();
        }
    }
}
