/*
 * Keeps one record per product ID from a fixed list, in a dictionary keyed by that ID.
 * IAPInitialize must run first to create the records. SetInfo later fills in the title and
 * formatted price, and GetFormaterPrice reads the price back. Clear empties the dictionary, so
 * IAPInitialize has to run again before lookups find anything.
 */
using System.Collections.Generic;

using FenroLix.Common.Singleton;

namespace FenroLix.IAP
{
    public class IAPManager : TSingletonMono<IAPManager>
    {
        //不同包，对应的productID
        private string[] productIDConfig =
        {
            "com.tortetro.fenrolix1",
            "com.tortetro.fenrolix2",
            "com.tortetro.fenrolix3",
            "com.tortetro.fenrolix4",
            "com.tortetro.fenrolix5",
        };

        /// <summary>
        /// GetIAPDataDic returns this same instance, so any change a caller makes to it changes the
        /// stored records.
        /// </summary>
        private Dictionary<string, IAPData> iapDataDic = new Dictionary<string, IAPData>();

        public void IAPInitialize()
        {
            System.Array.ForEach(productIDConfig, (productID) =>
            {
                PutData(productID, new IAPData(productID));
            });
        }


        public Dictionary<string, IAPData> GetIAPDataDic()
        {
            return this.iapDataDic;
        }


        public void PutData(string productID, IAPData data)
        {
            // A repeated ID keeps the first record and drops the new one, so calling IAPInitialize
            // twice creates no duplicates.
            if (iapDataDic.ContainsKey(productID))
            {
                return;
            }
            iapDataDic.Add(productID, data);
        }
        

        public IAPData GetIAPData(string productID)
        {
            // Unlike SetInfo and GetFormaterPrice, an unknown ID here throws KeyNotFoundException.
            return iapDataDic[productID];
        }


        public void SetInfo(string productID, string title, string formaterPrice)
        {
            IAPData iapData = null;
            if (iapDataDic.TryGetValue(productID, out iapData))
            {
                iapData.SetInfo(title, formaterPrice);
            }
        }

        public string GetFormaterPrice(string productID)
        {
            IAPData iapData = null;
            string formaterPrice = string.Empty;
            // Gives an empty string for an unknown ID, or null for a known one that SetInfo has
            // not filled yet.
            if (iapDataDic.TryGetValue(productID, out iapData))
            {
                formaterPrice = iapData.GetFormaterPrice();
            }
            return formaterPrice;
        }

        public void Clear()
        {
            iapDataDic.Clear();
        }
    }
}
