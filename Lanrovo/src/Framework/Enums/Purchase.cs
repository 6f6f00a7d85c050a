/*
 * Lists the purchase flow steps; they are numbered implicitly from zero in declaration order.
 */
namespace Lanrovo.Framework.Enums
{
    namespace Purchase
    {
        public enum PurchaseStep
        {
            TicketSelector,
            Concession,
            ShoppingCart,
            Confirmation
        }
    }
}
