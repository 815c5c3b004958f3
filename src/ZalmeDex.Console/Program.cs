using System;
using Xamarin.Forms;

namespace ZalmeDex.ConsoleHead
{
    // The program's start: registers the head's services, creates the real App and runs it on the text screen.
    public static class Program
    {
        public static void Main(string[] args)
        {
            Head.Register();
            TextScreen.Run(() => new App(), Console.In, Console.Out);
        }
    }
}
