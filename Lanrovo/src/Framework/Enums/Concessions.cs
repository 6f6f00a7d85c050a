/*
 * Lists the ways a concession order can be fulfilled, with zero meaning none was given.
 */
namespace Lanrovo.Framework.Enums
{
    namespace Concessions
    {
        public enum FulFillmentType
        {
            NotProvided = 0,
            DeliveryToSeat = 1,
            IAmHere = 2,
            WalkUp = 3
        }
    }
}
