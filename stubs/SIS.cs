// Stand-in for the in-app store's database (SIS): funds are kept per currency in PlayerPrefs.
// Nothing is ever bought here: only a test's own call to SetPurchase marks an item owned.
using UnityEngine;

namespace SIS
{
    public static class DBManager
    {
        public static int GetFunds(string currency) => PlayerPrefs.GetInt("funds_" + currency);
        public static void SetFunds(string currency, int value) => PlayerPrefs.SetInt("funds_" + currency, value);
        public static bool isPurchased(string productId) => PlayerPrefs.GetInt("purchased_" + productId) == 1;
        public static void SetPurchase(string productId) => PlayerPrefs.SetInt("purchased_" + productId, 1);
    }
}
