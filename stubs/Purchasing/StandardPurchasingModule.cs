// Stand-in for Unity Purchasing's StandardPurchasingModule (a billing service, not rebuilt): its own price list,
// and every purchase answered unpaid unless a test has called PayNextPurchase.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule
    {
        static readonly StandardPurchasingModule module = new StandardPurchasingModule();
        static readonly Dictionary<string, string> prices = new Dictionary<string, string>
        {
            { "gems_200", "$1.99" }, { "gems_600", "$4.99" }, { "gems_3200", "$19.99" },
            { "gems_10000", "$49.99" }, { "premium", "$2.99" }, { "vip", "$9.99" },
        };
        static bool payNext;

        public static StandardPurchasingModule Instance()
        {
            return module;
        }

        // Not a Unity API: only a test calls it, to make the next purchase paid.
        public static void PayNextPurchase()
        {
            payNext = true;
        }

        internal static bool TakePayment()
        {
            bool paid = payNext;
            payNext = false;
            return paid;
        }

        internal static string PriceOf(string id)
        {
            string price;
            if (prices.TryGetValue(id, out price)) return price;
            if (id.StartsWith("gems_1500")) return "$9.99";
            if (id.Contains("_pack")) return "$4.99";
            return "$0.99";
        }
    }
}
