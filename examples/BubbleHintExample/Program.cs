/*
 * Hosts the bubble hint as the window's whole content and sets its text. Once the window loads, it
 * positions and shows the hint, and it passes every window resize to the hint as an orientation
 * change.
 */
using System;
using System.Windows;
using BRARIBEX.BubbleHint;
using Microsoft.Phone.Controls;

namespace BubbleHintExample
{
    // Plays the phone page's part: a window 480 px wide with the hint laid over it.
    public static class Program
    {
        /// <summary>
        /// WPF windows and Application.Run need a single-threaded apartment thread.
        /// </summary>
        [STAThread]
        public static void Main() {
            Window window = new Window { Title = "BRARIBEXBubbleHint", Width = 480, Height = 800 };

            BRARIBEXBubbleHint hint = new BRARIBEXBubbleHint((sender, e) => {
                Console.WriteLine("The hint was tapped away.");
                window.Close();
            });
            hint.SetContent("Tap this hint to dismiss it.");
            window.Content = hint;

            // Positioning and showing wait for Loaded, when the window has been laid out, and run
            // there once.
            window.Loaded += (sender, e) => {
                hint.SetPosition(200, BRARIBEXBubbleHint.ePostion.TOP);
                hint.SetIndexPosition(50, BRARIBEXBubbleHint.eIndexDirection.DOWN);
                hint.Show(true);
            };
            // What the phone page's OrientationChanged event does
            window.SizeChanged += (sender, e) => hint.OnOrientationChanged(window, new OrientationChangedEventArgs(
                window.ActualWidth > window.ActualHeight ? PageOrientation.LandscapeLeft : PageOrientation.Portrait));

            // Run blocks until the window closes, so the tap callback's Close call ends the
            // program.
            new Application().Run(window);
        }
    }
}
