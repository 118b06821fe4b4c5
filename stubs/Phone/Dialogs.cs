// Stand-in for the phone's dialogs behind Acr.UserDialogs: the loading text while it is up, and
// each toast, told to the phone's screen.
using System;
using System.Collections.Generic;
using Acr.UserDialogs;

namespace JalsaNo.Phone
{
    public class Dialogs : IUserDialogs
    {
        private readonly Action<string> say;

        public Dialogs(Action<string> say)
        {
            this.say = say;
        }

        /// <summary>
        /// The loading text while it is up, else null.
        /// </summary>
        public string Loading { get; private set; }

        public List<string> Toasts { get; } = new List<string>();

        public void ShowLoading(string title, MaskType maskType)
        {
            Loading = title;
            say("(loading) " + title);
        }

        public void HideLoading()
        {
            Loading = null;
        }

        public void Toast(string title)
        {
            Toasts.Add(title);
            say("(toast) " + title);
        }
    }
}
