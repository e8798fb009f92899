// Stand-in for the in-app purchase plug-in (Purchase.PurchaseManager): there is no store here, so nothing is ever paid.
using System;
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
        /// Null, as it always is in the game: no purchase succeeds. Only a test sets it, to make
        /// OnPurchase pay: it is then called with the product index, and the test hands that on to
        /// the game's own purchase callbacks.
        /// </summary>
        public Action<int> PayForTest;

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
            if (PayForTest == null)
            {
                Debug.Log("Purchase " + productIndex + ": no store, not paid");
                return;
            }
            PayForTest(productIndex);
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
