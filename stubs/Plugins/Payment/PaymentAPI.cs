// Stand-in for the store payment plug-in: there is no store here to ask for the products' details.
using System.Collections;
using UnityEngine;

namespace Assets.Plugins.Payment
{
    public class PaymentAPI
    {
        /// <summary>Asks the store for the details of the products the game sells.</summary>
        public static void PaymentAPI_requestProducts(IEnumerable products)
        {
            Debug.Log("no store: products not requested");
        }
    }
}
