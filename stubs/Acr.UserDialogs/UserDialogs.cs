// Stands in for Acr.UserDialogs, which no registry here serves: the phone's error toast prints its text.
using System;

namespace Acr.UserDialogs
{
    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        /// <summary>
        /// timeoutMillis is ignored here; Acr.UserDialogs shows the toast for that long.
        /// </summary>
        public void ShowError(string text, int timeoutMillis) => Console.WriteLine("error: " + text);
    }
}
