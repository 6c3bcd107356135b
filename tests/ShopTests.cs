/*
 * Checks the shop through the logged service calls and GlobalVariables. Plug-ins and the purchase
 * flow run only when Game.Start is told it runs on Android. ShopRealElement.PurchaseSuccess is the
 * step that credits a product. It is also the step that adds the price to MoneyOnLevel and logs
 * the analytics events.
 */
using Xunit;

public class ShopTests
{
    [Fact]
    public void InitPluginsStartsThePlugInsOnAndroidOnly()
    {
        Game.Start();
        // Without the Android flag, the first start must not initialise Chartboost.
        Assert.DoesNotContain("Chartboost.Init", Services.Calls);

        Game.Start(android: true);
        Assert.Contains("onStartSession", Services.Calls);
        // Billing is initialised with all six product ids in this exact order, joined by commas.
        Assert.Contains("IAP.Init iap_coins_1,iap_coins_2,iap_coins_3,iap_diamonds_1,iap_diamonds_2,iap_diamonds_3", Services.Calls);
        Assert.Contains("Facebook.Init", Services.Calls);
        Assert.Contains("Twitter.Init", Services.Calls);
        Assert.Contains("Chartboost.Init", Services.Calls);
        Assert.Contains("PlayGames.setAchievementToastSettings BOTTOM_CENTER", Services.Calls);
        Assert.Contains("PlayGames.increment gp_player 1", Services.Calls);
        Assert.Contains("PlayGames.increment gp_fanat 1", Services.Calls);
    }

    [Fact]
    public void APaidPurchaseReachesTheCoinsThroughInitPlugins()
    {
        Game.Start(android: true);
        Game.FadeTo(EGameState.SHOP);
        ShopRealElement coins1 = Host.Find("coins1").GetComponent<ShopRealElement>();
        Assert.Equal("0.99$", coins1.price.text);
        Assert.Equal("500", coins1.amount.text);

        // Without a paid purchase, the click only logs the purchase request, and coins stay at the
        // starting 100.
        Host.Click("coins1");
        Assert.Contains("IAP.Purchase iap_coins_1", Services.Calls);
        Assert.Equal(100, GlobalVariables.Coins);

        // After PayNextPurchase the same click succeeds, and coins1 credits 500: 100 → 600.
        IWIAPManager.Instance.PayNextPurchase();
        Host.Click("coins1");
        Assert.Equal(600, GlobalVariables.Coins);
        Assert.Contains("logEvent PurchaseItem_coins1", Services.Calls);
        Assert.Contains("logEvent PurchaseItemOnLevel Level=1,PurchaseId=coins1", Services.Calls);
        // The level's money total adds the product's price, 0.99.
        Assert.Equal(0.99f, ConfigManager.Instance.GetParameterAsFloat("MoneyOnLevel1"));
    }

    [Fact]
    public void CurrencyDecidesWhatIsCreditedAndTheFirstPurchaseIsLoggedOncePerLevel()
    {
        Game.Start();
        ShopRealElement.PurchaseSuccess("diamonds2");
        // diamonds2 credits only diamonds, 5 → 25, and leaves coins at 100. coins2 then adds 2000
        // coins.
        Assert.Equal(25, GlobalVariables.Diamonds);
        Assert.Equal(100, GlobalVariables.Coins);
        ShopRealElement.PurchaseSuccess("coins2");
        Assert.Equal(2100, GlobalVariables.Coins);
        // The prices of both purchases add up to 5.98, compared to 3 decimals.
        Assert.Equal(5.98f, ConfigManager.Instance.GetParameterAsFloat("MoneyOnLevel1"), 3);
        // Only the first purchase on a level logs the first-purchase event. coins2 on the same
        // level logs none.
        Assert.Single(Services.Calls, call => call.StartsWith("logEvent FirstPurchaseItemOnLevel Level=1,PurchaseId=diamonds2"));
        Assert.DoesNotContain("logEvent FirstPurchaseItemOnLevel Level=1,PurchaseId=coins2", Services.Calls);

        GlobalVariables.ActiveMissionLevel = 2;
        // Moving to level 2 makes the next purchase the first one again.
        ShopRealElement.PurchaseSuccess("coins2");
        Assert.Contains("logEvent FirstPurchaseItemOnLevel Level=2,PurchaseId=coins2", Services.Calls);
    }
}
