//客户端与IOS通信入口
using UnityEngine;

using System;

using System.Runtime.InteropServices;

using System.Collections.Generic;

using FenroLix.Common.Singleton;

namespace FenroLix.IAP
{
    public class IAPConnector : TSingletonMono<IAPConnector>
    {
        [DllImport("__Internal")]
        private static extern void IAPInitialize(string name);

        [DllImport("__Internal")]
        private static extern void AttachObserver();

        [DllImport("__Internal")]
        private static extern void RemoveObserver();
        
        [DllImport("__Internal")]
        private static extern bool IsProductAvailable();

        [DllImport("__Internal")]
        private static extern void RequestProductInfo(string productID);

        [DllImport("__Internal")]
        private static extern void BuyProduct(string productName);

        [DllImport("__Internal")]
        private static extern void BuyProductFinish(string id);


        protected override void Awake()
        {
            TSingletonMono<IAPManager>.Instance.IAPInitialize();
        }


        public bool IsAvailable()
        {
#if UNITY_IPHONE && !UNITY_EDITOR
            return IsProductAvailable();
#else
            return false;
#endif
        }
        


        public void Initialize()
        {
#if UNITY_IPHONE && !UNITY_EDITOR
            IAPInitialize(this.gameObject.name);
#endif
        }


        public void AttachIAPObserver()
        {
        }
        

        public void RemoveIAPObserver()
        {
        }
        

        public void RequestProductInfos()
        {
            Dictionary<string, IAPData> iapDataDic = TSingletonMono<IAPManager>.Instance.GetIAPDataDic();
            foreach(KeyValuePair<string, IAPData> kvp in iapDataDic)
            {
                RequestProductInfo(kvp.Value.GetProductID());
            }
        }


        public string GetFormaterProductPrice(string productID)
        {
            return TSingletonMono<IAPManager>.Instance.GetFormaterPrice(productID);
        }


        public void RequestBuyProduct(string productID)
        {            
        }

        public void SetBuyProductFinish(string transactionIdentifier)
        {
        }


        //iOS tells Unity native products basic info
		private void NotifyProductInfo (string info)
		{
            Debug.Log(string.Format("recv msg from ios.NotifyProductInfo,info:{0},is canMakePay:{1}", info, IsAvailable()));
            if (string.IsNullOrEmpty(info))
            {
                return;
            }
            string[] infoArr = info.Split('|');
            string productID = infoArr[0];
            string title = infoArr[1];
            string formaterPrice = infoArr[2];
            TSingletonMono<IAPManager>.Instance.SetInfo(productID, title, formaterPrice);
		}



        //iOS tells Unity Buy products success
        private void BuyProductSuccess(string str)
        {
            Debug.Log(string.Format("recv msg from ios.BuyProductSuccess,str:{0}", str));
            if (string.IsNullOrEmpty(str))
            {
                return;
            }
            string[] infoArr = str.Split('|');
            string productID = infoArr[0];
            string receipt = infoArr[1];
            //Notify UI and Send
            TSingleton<LuaManager>.Instance.Call<string, string>("IAPManager.ReqChargeAppleMsg", productID, receipt);
        }

        //iOS tells Unity Buy products failed
        private void BuyProductFailed(string str)
        {
        }
    }

}
