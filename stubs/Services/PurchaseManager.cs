// Stand-in for the in-app purchase plug-in (Purchase.PurchaseManager): there is no store here, so nothing is ever paid.
using UnityEngine;

namespace Purchase
{
    public class PurchaseManager
    {
        private static PurchaseManager instance;

        public static PurchaseManager GetInstance()
        {
            if (instance == null)
            {
                instance = new PurchaseManager();
            }
            return instance;
        }

        /// <summary>
        /// Prices come from the store; with no store there are none.
        /// </summary>
        public string PriceStr1
        {
            get { return ""; }
        }

        public string PriceStr2
        {
            get { return ""; }
        }

        public string PriceStr3
        {
            get { return ""; }
        }

        public void OnPurchase(int productIndex)
        {
            Debug.Log("Purchase " + productIndex + ": no store, not paid");
        }

        /// <summary>
        /// Nothing was ever bought from a store, so nothing is restored.
        /// </summary>
        public void RestorePurchases()
        {
            Debug.Log("Restore purchases: no store, nothing restored");
        }
    }
}
