/*
 * Exercises IAPConnector through the store replies it receives by Unity SendMessage. Product info
 * arrives as "id|title|price" and a purchase as "id|receipt". Lua's IAPManager.ReqChargeAppleMsg
 * is stubbed so that whatever reaches Lua is recorded in a global. IAPManager's product table
 * keeps its five entries in every case.
 */
using System.Collections.Generic;
using FenroLix.Common.Singleton;
using FenroLix.IAP;
using Xunit;

public class IapTests : GameTest
{
    /// <summary>The store's product info sets prices and a bought product's receipt reaches Lua.</summary>
    [Fact]
    public void StoreRepliesReachPricesAndLua()
    {
        // Replaces the Lua IAPManager table, so a purchase is recorded in T2Charge as
        // "id|receipt".
        Lua.DoString("T2Charge = nil IAPManager = {ReqChargeAppleMsg = function(id, receipt) T2Charge = id .. '|' .. receipt end}");
        IAPConnector connector = IAPConnector.Instance;
        Assert.Equal(5, TSingletonMono<IAPManager>.Instance.GetIAPDataDic().Count);
        Assert.False(connector.IsAvailable());
        connector.gameObject.SendMessage("NotifyProductInfo", "com.tortetro.fenrolix2|Gems|$0.99");
        // After a product-info reply, the price string is returned exactly as the store sent it.
        Assert.Equal("$0.99", connector.GetFormaterProductPrice("com.tortetro.fenrolix2"));
        connector.gameObject.SendMessage("BuyProductSuccess", "com.tortetro.fenrolix2|cmVjZWlwdA==");
        Assert.Equal("com.tortetro.fenrolix2|cmVjZWlwdA==", Lua["T2Charge"]);
    }

    /// <summary>Unknown products and empty replies change nothing; a product without info has no price yet.</summary>
    [Fact]
    public void UnknownProductsAndEmptyRepliesAreIgnored()
    {
        Lua.DoString("T2Charge = nil");
        IAPConnector connector = IAPConnector.Instance;
        IAPManager manager = TSingletonMono<IAPManager>.Instance;
        connector.gameObject.SendMessage("NotifyProductInfo", "com.other|Gold|$5");
        connector.gameObject.SendMessage("NotifyProductInfo", "");
        connector.gameObject.SendMessage("BuyProductSuccess", "");
        manager.IAPInitialize();
        Assert.Equal(5, manager.GetIAPDataDic().Count);
        // A product absent from the table answers "", while a known product that has had no info
        // answers null, so callers see two different "no price" values.
        Assert.Equal("", connector.GetFormaterProductPrice("com.other"));
        Assert.Null(connector.GetFormaterProductPrice("com.tortetro.fenrolix3"));
        // An unknown id throws KeyNotFoundException instead of returning null.
        Assert.Throws<KeyNotFoundException>(() => manager.GetIAPData("com.other"));
        Assert.Null(Lua["T2Charge"]);
    }
}
