/*
 * Shows a hint bubble on a Windows Phone page. The bubble is a nine-piece frame stretched around
 * wrapped text, with an optional image or embedded UserControl, a pointer triangle, and one
 * storyboard that fades it in and out. Callers set the content and any image or animation first,
 * then call SetPosition and SetIndexPosition, then Show. SetPosition reads ActualWidth and
 * ActualHeight, so those values must already be measured. Coordinates use a logical screen width
 * of 480 or 800, and OnOrientationChanged replays the stored layout values. A tap fades the bubble
 * out unless no callback was given, and the callback runs when that fade-out finishes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using BRARIBEX.Debug.Log;

namespace BRARIBEX.BubbleHint
{
    public partial class BRARIBEXBubbleHint : UserControl
    {
        public enum ePostion
        {
            TOP,
            DOWN,
            CENTER,
        }

        public enum eIndexDirection
        {
            TOP,
            DOWN,
        }

        private enum eState
        {
            NONE,
            FADEIN,
            FADEOUT,
        }

        /// <summary>
        /// Raised only from MainStoryboard_Completed after a fade-out; while it is null,
        /// m_bNoFadeOut is set and taps do nothing.
        /// </summary>
        private System.EventHandler m_PressedCallback;
        /// <summary>
        /// Records which part of the storyboard is playing so that Completed can tell a fade-out
        /// from a fade-in; every completion resets it to NONE.
        /// </summary>
        private eState m_eState = eState.NONE;

        private bool m_bWithImage = false;
        private bool m_bNoFadeOut = false;
        private UserControl m_animControl;
        /// <summary>
        /// Frame pieces are scaled by target size divided by this length; for example, a 430 wide
        /// bubble gives ScaleX 430/4 = 107.5.
        /// </summary>
        private int m_nDefaultBitmapLength = 4;
        private int m_nDefaultTextPadding = 16;
        /// <summary>
        /// Logical screen width used to centre the bubble horizontally; OnOrientationChanged
        /// switches it between 480 and 800.
        /// </summary>
        private double m_dDefaultDeviceWidth = 480;
        /// <summary>
        /// This and the following fields hold the last values passed to SetPosition and
        /// SetIndexPosition so that an orientation change can reapply them.
        /// </summary>
        private double m_dXPosPercent = 50;
        private eIndexDirection m_eIndexDirection = eIndexDirection.DOWN;
        private double m_dYPosition;
        private ePostion m_emPos = ePostion.CENTER;
        /// <summary>
        /// SetPosition keeps this width when it is passed 0.
        /// </summary>
        private double m_dBubbleWidth = 430;
        private BRARIBEXLog m_log;

        // WPF makes no field for a resource
        private Storyboard MainStoryboard {
            get { return (Storyboard)Resources["MainStoryboard"]; }
        }

        /// <summary>
        /// A null callback makes the bubble ignore taps, so it can only be hidden by calling
        /// Show(false).
        /// </summary>
        public BRARIBEXBubbleHint(System.EventHandler PressedCallback) {
            if (PressedCallback != null) {
                m_PressedCallback = PressedCallback;
            } else {
                m_bNoFadeOut = true;
            }
            m_log = new BRARIBEXLog("BRARIBEXBubbleHint");
            m_log.Reg(System.Reflection.Assembly.GetExecutingAssembly().FullName);
            InitializeComponent();
            // Begin() without a containing element resolves no TargetName
            Storyboard.SetTarget(MainStoryboard, LayoutRoot);
        }

        public void SetContent(string strContent) {
            TextHere.Text = strContent;
        }

        /// <summary>
        /// Sets m_bWithImage, which SetPosition uses to narrow the text; call this before
        /// SetPosition.
        /// </summary>
        public void SetImage(BitmapImage bitmapImage, int nWidth = 100, int nHeight = 150) {
            ImageHere.Source = bitmapImage;
            ImageHere.Width = nWidth;
            ImageHere.Height = nHeight;

            m_bWithImage = true;
        }

        /// <summary>
        /// ImageHere is sized but gets no source here, so it only reserves space; SetPosition moves
        /// the control to the image slot and Show adds it to or removes it from LayoutRoot.
        /// </summary>
        public void SetAnimation(UserControl uc, int nWidth = 100, int nHeight = 150) {
            m_animControl = uc;
            ImageHere.Width = nWidth;
            ImageHere.Height = nHeight;

            m_bWithImage = true;
        }

        /// <summary>
        /// The meaning of dYPosition depends on emPos: with TOP it is the bubble's top edge, with
        /// DOWN its bottom edge, and with CENTER its vertical middle.
        /// </summary>
        public void SetPosition(double dYPosition,
            ePostion emPos,
            double dBubbleWidth = 0
            ) {

            if (dBubbleWidth != 0) {
                m_dBubbleWidth = dBubbleWidth;
            }

            m_dYPosition = dYPosition;
            m_emPos = emPos;

            // Text width is the bubble width minus padding on both sides minus the image; for
            // example, 430 - 32 - 100 = 298.
            TextHere.Width = m_dBubbleWidth - (m_nDefaultTextPadding * 2) - (m_bWithImage ? ImageHere.ActualWidth : 0);

            // The height is the text plus top and bottom padding, unless the image is taller, in
            // which case it is the image height alone; text 60 with no taller image gives 92,
            // while a 150 image beside 60 text gives 150.
            double dTotalHeight = (TextHere.ActualHeight > ImageHere.ActualHeight) ? (TextHere.ActualHeight + (m_nDefaultTextPadding * 2)) : ImageHere.ActualHeight;
            // Centres the bubble; for example, (480 - 430) / 2 = 25, so the frame spans 25 to 455.
            double dLeftPadding = (m_dDefaultDeviceWidth - m_dBubbleWidth) / 2;

            //   left  mid  end
            //upper |    |    |
            tip_9_leftup_Pos.X = dLeftPadding;
            tip_9_leftmid_Pos.X = dLeftPadding;
            tip_9_leftdn_Pos.X = dLeftPadding;

            // Middle pieces are centred on the screen and stretched to the full bubble width,
            // while the left and right pieces sit at the two edges.
            tip_9_midup_Pos.X = m_dDefaultDeviceWidth / 2;
            tip_9_midup_Scale.ScaleX = m_dBubbleWidth/m_nDefaultBitmapLength;

            tip_9_midmid_Pos.X = m_dDefaultDeviceWidth/2;
            tip_9_midmid_Scale.ScaleX = m_dBubbleWidth/m_nDefaultBitmapLength;

            tip_9_middn_Pos.X = m_dDefaultDeviceWidth/2;
            tip_9_middn_Scale.ScaleX = m_dBubbleWidth/m_nDefaultBitmapLength;

            tip_9_rightup_Pos.X = (m_dDefaultDeviceWidth - dLeftPadding);
            tip_9_rightmid_Pos.X = (m_dDefaultDeviceWidth - dLeftPadding);
            tip_9_rightdn_Pos.X = (m_dDefaultDeviceWidth - dLeftPadding);

            if (m_bWithImage)
            {
                //Image position
                ImageHere_Pos.X = (m_dDefaultDeviceWidth - m_nDefaultTextPadding - dLeftPadding - ImageHere.ActualWidth);
                // Fixes the image height at its measured value.
                ImageHere.Height = ImageHere.ActualHeight;
            }
            else
            {
                // Without an image the slot collapses, so its ActualHeight should stop competing
                // in the height comparison on later calls.
                ImageHere.Height = 0;
            }

            // Fixes the text height at its current measured height.
            TextHere.Height = TextHere.ActualHeight;
                
            //Text position
            TextHere_Pos.X = dLeftPadding + m_nDefaultTextPadding;

            //Up or Down or middle
            if (emPos == ePostion.TOP)
            {//Layout : Up
                // TOP: the bubble hangs below dYPosition, with the text inset by padding and the
                // image aligned to the bottom of the bubble.
                TextHere_Pos.Y = dYPosition + m_nDefaultTextPadding;
                ImageHere_Pos.Y = dYPosition + dTotalHeight - ImageHere.ActualHeight;

                tip_9_leftup_Pos.Y = dYPosition;
                tip_9_leftmid_Pos.Y = dYPosition + dTotalHeight/2;
                tip_9_leftmid_Scale.ScaleY = dTotalHeight/m_nDefaultBitmapLength;
                tip_9_leftdn_Pos.Y = dYPosition + dTotalHeight;

                tip_9_midup_Pos.Y = dYPosition;
                tip_9_midmid_Pos.Y = dYPosition + dTotalHeight/2;
                tip_9_midmid_Scale.ScaleY = dTotalHeight/m_nDefaultBitmapLength;
                tip_9_middn_Pos.Y = dYPosition + dTotalHeight;

                tip_9_rightup_Pos.Y = dYPosition;
                tip_9_rightmid_Scale.ScaleY = dTotalHeight/m_nDefaultBitmapLength;
                tip_9_rightmid_Pos.Y = dYPosition + dTotalHeight /2;
                tip_9_rightdn_Pos.Y = dYPosition + dTotalHeight;

                // The up triangle sits 19 above the top edge and the down triangle at the bottom
                // edge; both are placed on every call, and SetIndexPosition decides which one is
                // shown.
                tri_bubble_up_Pos.Y = dYPosition - 19;
                tri_bubble_Pos.Y = dYPosition + dTotalHeight;
            }
            else if (emPos == ePostion.DOWN)
            {//Layout : Down
                // DOWN: the same layout is shifted so the bubble ends at dYPosition.
                TextHere_Pos.Y = dYPosition - dTotalHeight + m_nDefaultTextPadding;
                ImageHere_Pos.Y = dYPosition - ImageHere.ActualHeight;

                tip_9_leftup_Pos.Y = dYPosition - dTotalHeight;
                tip_9_leftmid_Pos.Y = dYPosition - dTotalHeight/2;
                tip_9_leftmid_Scale.ScaleY = dTotalHeight/m_nDefaultBitmapLength;
                tip_9_leftdn_Pos.Y = dYPosition;

                tip_9_midup_Pos.Y = dYPosition - dTotalHeight;
                tip_9_midmid_Pos.Y = dYPosition - dTotalHeight/2;
                tip_9_midmid_Scale.ScaleY = dTotalHeight/m_nDefaultBitmapLength;
                tip_9_middn_Pos.Y = dYPosition;

                tip_9_rightup_Pos.Y = dYPosition - dTotalHeight;
                tip_9_rightmid_Scale.ScaleY = dTotalHeight/m_nDefaultBitmapLength;
                tip_9_rightmid_Pos.Y = dYPosition - dTotalHeight/2;
                tip_9_rightdn_Pos.Y = dYPosition;

                tri_bubble_up_Pos.Y = dYPosition - dTotalHeight - 19;
                tri_bubble_Pos.Y = dYPosition;
            }
            else if (emPos == ePostion.CENTER)
            {//Layout : Center
                // CENTER: the bubble straddles dYPosition; for example, y 400 with height 92 puts
                // the top at 354 and the text at 370.
                TextHere_Pos.Y = dYPosition - dTotalHeight/2 + m_nDefaultTextPadding;
                ImageHere_Pos.Y = dYPosition + dTotalHeight/2 - ImageHere.ActualHeight;

                tip_9_leftup_Pos.Y = dYPosition - dTotalHeight/2;
                tip_9_leftmid_Pos.Y = dYPosition;
                tip_9_leftmid_Scale.ScaleY = dTotalHeight/m_nDefaultBitmapLength;
                tip_9_leftdn_Pos.Y = dYPosition + dTotalHeight/2;

                tip_9_midup_Pos.Y = dYPosition - dTotalHeight/2;
                tip_9_midmid_Pos.Y = dYPosition;
                tip_9_midmid_Scale.ScaleY = dTotalHeight/m_nDefaultBitmapLength;
                tip_9_middn_Pos.Y = dYPosition + dTotalHeight/2;

                tip_9_rightup_Pos.Y = dYPosition - dTotalHeight/2;
                tip_9_rightmid_Scale.ScaleY = dTotalHeight / m_nDefaultBitmapLength;
                tip_9_rightmid_Pos.Y = dYPosition;
                tip_9_rightdn_Pos.Y = dYPosition + dTotalHeight/2;

                tri_bubble_up_Pos.Y = dYPosition - dTotalHeight/2 - 19;
                tri_bubble_Pos.Y = dYPosition + dTotalHeight/2;
            }

            // The embedded control takes the image slot's translate offsets as its Canvas
            // position.
            if (m_animControl != null) {
                m_animControl.SetValue(Canvas.LeftProperty, ImageHere_Pos.GetValue(TranslateTransform.XProperty));
                m_animControl.SetValue(Canvas.TopProperty, ImageHere_Pos.GetValue(TranslateTransform.YProperty));
            }
        }
        
        /// <summary>
        /// The pointer's x is a percentage of the bubble width plus the left padding; for example,
        /// 50% of 430 + 25 = 240. This uses m_dBubbleWidth, so call it after SetPosition.
        /// </summary>
        public void SetIndexPosition(double dXPosPercent = 50,
            eIndexDirection eDirection = eIndexDirection.DOWN) {
            
            m_dXPosPercent = dXPosPercent;
            m_eIndexDirection = eDirection;

            if (eDirection == eIndexDirection.DOWN)
            {
                tri_bubble.Visibility = System.Windows.Visibility.Visible;
                tri_bubble_Pos.X = (dXPosPercent / 100) * m_dBubbleWidth + (m_dDefaultDeviceWidth - this.m_dBubbleWidth) / 2;			
            }
            else
            {
                tri_bubble_up.Visibility = System.Windows.Visibility.Visible;
                tri_bubble_up_Pos.X = (dXPosPercent / 100) * m_dBubbleWidth + (m_dDefaultDeviceWidth - this.m_dBubbleWidth) / 2;			
            }
        }


        /// <summary>
        /// A non-null callback turns tap dismissal back on, and null turns it off.
        /// </summary>
        public void SetCallbackFunction(System.EventHandler PressedCallback) {
            if (PressedCallback != null) {
                m_PressedCallback = PressedCallback;
                m_bNoFadeOut = false;
            }
            else {
                m_bNoFadeOut = true;
            }
        }

        /// <summary>
        /// Both fades share one timeline: showing seeks to 1000 ms and sets Duration to 1333 ms,
        /// while hiding seeks to 4000 ms and sets it to 4333 ms, so roughly 333 ms plays in each
        /// case.
        /// </summary>
        public void Show(bool bShow) {
            if (bShow) {
                MainStoryboard.Begin();
                MainStoryboard.Seek(TimeSpan.FromMilliseconds(1000));

                MainStoryboard.Duration = TimeSpan.FromMilliseconds(1000 + 333);
                m_eState = eState.FADEIN;

                if (m_animControl != null) {
                    LayoutRoot.Children.Add(m_animControl);
                }
            }
            else {
                MainStoryboard.Begin();
                MainStoryboard.Seek(TimeSpan.FromMilliseconds(4000));

                MainStoryboard.Duration = TimeSpan.FromMilliseconds(4000 + 333);
                m_eState = eState.FADEOUT;

                if (m_animControl != null) {
                    LayoutRoot.Children.Remove(m_animControl);
                }
            }
        }

        /// <summary>
        /// Landscape uses a logical width of 800 and portrait uses 480, and the bubble is laid out
        /// again with the saved values.
        /// </summary>
        public void OnOrientationChanged(object sender, Microsoft.Phone.Controls.OrientationChangedEventArgs e) {

            if (e.Orientation == Microsoft.Phone.Controls.PageOrientation.LandscapeRight || e.Orientation == Microsoft.Phone.Controls.PageOrientation.LandscapeLeft)
            {
                m_dDefaultDeviceWidth = 800;
            }
            else
            {
                m_dDefaultDeviceWidth = 480;
            }

            //Update
            SetPosition(m_dYPosition, m_emPos, m_dBubbleWidth);
            // Runs after SetPosition so that the pointer uses the same bubble width.
            SetIndexPosition(m_dXPosPercent, m_eIndexDirection);
        }

        /// <summary>
        /// A tap starts the fade-out unless the bubble was created or set without a callback.
        /// </summary>
        private void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            if (!m_bNoFadeOut)
            {
                this.Show(false);
            }
        }

        /// <summary>
        /// The callback is raised only when a fade-out finishes; the end of a fade-in just resets
        /// the state.
        /// </summary>
        private void MainStoryboard_Completed(object sender, EventArgs e) {
            if (m_eState == eState.FADEOUT) {
                if (m_PressedCallback != null) {
                    m_PressedCallback(this, null);
                }
            }

            m_eState = eState.NONE;
        }
    }
}
