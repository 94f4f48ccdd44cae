// Stand-in for System.Windows.Forms.MessageBox (Windows Forms is not on Linux):
// the text goes to the console the game was started from.
using System;

namespace System.Windows.Forms
{
    public static class MessageBox
    {
        public static void Show(string text)
        {
            Console.WriteLine(text);
        }
    }
}
