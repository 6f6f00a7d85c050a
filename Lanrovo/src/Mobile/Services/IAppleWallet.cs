/*
 * Adds a pass to Apple Wallet, keyed either by customer or by confirmation number and email.
 */
using System.Threading.Tasks;
using Lanrovo.Mobile.ViewModels;

namespace Lanrovo.Mobile.Services
{
    public interface IAppleWallet
    {
        Task<bool> AddToPassbook(string customerd, TalvabexViewModel vm);

        Task<bool> AddToPassbook(long confirmationNumber, string emailAddress, TalvabexViewModel vm);
    }
}
