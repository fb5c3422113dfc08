// Stand-in for Unity IAP (UnityEngine.Purchasing.Extension): the module and store-extension interfaces.
namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule
    {
    }

    public interface IStoreExtension
    {
    }
}
