// Stand-in for the sign-in/billing SDK: in-app billing (IAP), its shops and products.
using System.Collections.Generic;
using System.Text;

namespace hive
{
    /// <summary>
    /// Billing without a store. Initialising names the Android market; the shops the game asks
    /// for ("main" for the gem tab, "spot1" and "spot2" for the two package offers) list fixed
    /// products. A purchase is never paid: it answers purchaseAnswer, CANCELED unless a test
    /// sets it. Restore finds nothing owned. Callbacks are called before the call returns.
    /// </summary>
    public static class IAP
    {
        public delegate void onIAPMarketInfo(ResultAPI result, List<IAPType> iapTypeList);
        public delegate void onIAPShopInfo(ResultAPI result, IAPShop iapShop, int balance);
        public delegate void onIAPPurchase(ResultAPI result, IAPProduct iapProduct, string iapTransactionId);
        public delegate void onIAPRestore(ResultAPI result, List<IAPProduct> iapProductList, List<string> iapTransactionIdList);

        /// <summary>
        /// What every purchase answers. Nothing in the game or the start sets it; only a test's
        /// own call may, for example to SUCCESS.
        /// </summary>
        public static ResultAPI.ErrorCode purchaseAnswer = ResultAPI.ErrorCode.CANCELED;

        private static int transactionCount = 0;

        public static void initialize(onIAPMarketInfo listener)
        {
            List<IAPType> markets = new List<IAPType>();
            markets.Add(IAPType.GOOGLE_PLAYSTORE);
            listener(ResultAPI.Success(), markets);
        }

        public static void getShopInfo(string locationCode, onIAPShopInfo listener)
        {
            List<IAPProduct> products = productsAt(locationCode);
            if (products == null)
            {
                listener(new ResultAPI(ResultAPI.ErrorCode.INVALID_PARAM, "no shop at location " + locationCode), null, 0);
                return;
            }

            IAPShop shop = new IAPShop();
            shop.locationCode = locationCode;
            shop.productList = products;
            listener(ResultAPI.Success(), shop, 0);
        }

        public static void purchase(string gamePid, onIAPPurchase listener)
        {
            IAPProduct product = findProduct(gamePid);
            if (product == null)
            {
                listener(new ResultAPI(ResultAPI.ErrorCode.INVALID_PARAM, "no product " + gamePid), null, null);
                return;
            }

            if (purchaseAnswer != ResultAPI.ErrorCode.SUCCESS)
            {
                listener(new ResultAPI(purchaseAnswer, "not paid"), product, null);
                return;
            }

            transactionCount++;
            listener(ResultAPI.Success(), product, "transaction-" + transactionCount);
        }

        /// <summary>
        /// Nothing is ever left bought and undelivered.
        /// </summary>
        public static void restore(onIAPRestore listener)
        {
            listener(new ResultAPI(ResultAPI.ErrorCode.NOT_OWNED, "nothing to restore"), new List<IAPProduct>(), new List<string>());
        }

        /// <summary>
        /// The products of one location (matched ignoring case, as the game compares the codes),
        /// or null for a location there is no shop at.
        /// </summary>
        private static List<IAPProduct> productsAt(string locationCode)
        {
            List<IAPProduct> products = new List<IAPProduct>();
            switch ((locationCode ?? string.Empty).ToLowerInvariant())
            {
                case "main":
                    products.Add(product("gem_100", "100 Crystals", "$0.99", "x100"));
                    products.Add(product("gem_550", "550 Crystals", "$4.99", "x550"));
                    products.Add(product("gem_1200", "1200 Crystals", "$9.99", "x1200"));
                    products.Add(product("gem_2500", "2500 Crystals", "$19.99", "x2500"));
                    return products;
                case "spot1":
                    products.Add(product("package_starter", "Starter Package", "$2.99", "Starter Package"));
                    return products;
                case "spot2":
                    products.Add(product("package_senior", "Senior Package", "$9.99", "Senior Package"));
                    return products;
                default:
                    return null;
            }
        }

        private static IAPProduct findProduct(string gamePid)
        {
            foreach (string location in new string[] { "main", "spot1", "spot2" })
            {
                foreach (IAPProduct product in productsAt(location))
                {
                    if (product.gamePid == gamePid)
                    {
                        return product;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The game cuts the image URL after its host and loads the rest from its own image host,
        /// so the URL needs a path under a host.
        /// </summary>
        private static IAPProduct product(string gamePid, string title, string displayPrice, string description)
        {
            IAPProduct product = new IAPProduct();
            product.gamePid = gamePid;
            product.title = title;
            product.displayPrice = displayPrice;
            product.productDescription = description;
            product.productImageUrl = "http://images.example/iap/" + gamePid + ".png";
            return product;
        }
    }

    public class IAPProduct
    {
        public string gamePid;
        public string title;
        public string displayPrice;
        public string productDescription;
        public string productImageUrl;

        public string toString()
        {
            return "IAPProduct { gamePid = " + gamePid + ", title = " + title + ", displayPrice = " + displayPrice + " }";
        }
    }

    public class IAPShop
    {
        public string locationCode;
        public List<IAPProduct> productList;

        public string toString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("IAPShop { locationCode = ").Append(locationCode).Append(", productList = [");
            for (int i = 0; i < productList.Count; i++)
            {
                sb.Append(i == 0 ? " " : ", ").Append(productList[i].toString());
            }
            sb.Append(" ] }\n");
            return sb.ToString();
        }
    }
}
