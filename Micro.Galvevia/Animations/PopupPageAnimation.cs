/*
 * Sets the popup library's scale animation so pages enter centered at scale 1.2 over 400 ms with
 * SinOut easing, and leave at 0.8 over 300 ms with SinIn, with the background animated too.
 */
namespace Micro.Galvevia.Animations
{
    using Rg.Plugins.Popup.Animations;
    using Rg.Plugins.Popup.Enums;
    using Xamarin.Forms;

    public class PopupPageAnimation : ScaleAnimation
    {
        public PopupPageAnimation()
        {
            this.PositionIn = MoveAnimationOptions.Center;
            this.PositionOut = MoveAnimationOptions.Center;
            this.ScaleIn = 1.2;
            this.ScaleOut = 0.8;
            this.DurationIn = 400;
            this.DurationOut = 300;
            this.EasingIn = Easing.SinOut;
            this.EasingOut = Easing.SinIn;
            this.HasBackgroundAnimation = true;
        }
    }
}
