/*
 * Declares an empty BaseUI subclass that adds no fields or behaviour.
 */
namespace DrataVia
{
    public class UISpectator : BaseUI
    {
    }
}
