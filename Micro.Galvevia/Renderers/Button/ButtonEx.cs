/*
 * A plain Button subclass that adds no members of its own.
 */
using Xamarin.Forms;

namespace Micro.Galvevia.Renderers.Button
{
    public class ButtonEx : Xamarin.Forms.Button
    {
    }
}
