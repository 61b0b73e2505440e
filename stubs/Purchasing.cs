// Stand-in for Unity IAP (UnityEngine.Purchasing): the app store this build is made for.
namespace UnityEngine.Purchasing
{
    public enum AppStore { GooglePlay, AmazonAppStore }

    public class StandardPurchasingModule
    {
        static StandardPurchasingModule instance = new StandardPurchasingModule();
        public AppStore appStore = AppStore.GooglePlay;
        public static StandardPurchasingModule Instance() { return instance; }
    }
}
