// Stand-ins for the ad, analytics, billing, social and Play Games plug-ins. None reaches a network:
// each records in Services.Calls what it was asked. Billing answers unpaid, social posts and Play Games
// are not signed in.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Services
{
    public static readonly List<string> Calls = new List<string>();
}

public static class FlurryAndroid
{
    public static void onStartSession(string apiKey, bool enableLogging, bool captureUncaughtExceptions, bool reportLocation) { Services.Calls.Add("onStartSession"); }
    public static void logEvent(string eventName) { Services.Calls.Add("logEvent " + eventName); }

    public static void logEvent(string eventName, Dictionary<string, string> parameters)
    {
        Services.Calls.Add("logEvent " + eventName + " " + string.Join(",", parameters.Select(p => p.Key + "=" + p.Value)));
    }
}

public static class AdBuddizBinding
{
    public static void SetAndroidPublisherKey(string key) { Services.Calls.Add("AdBuddiz.SetAndroidPublisherKey"); }
    public static void CacheAds() { Services.Calls.Add("AdBuddiz.CacheAds"); }
    public static void ShowAd() { Services.Calls.Add("AdBuddiz.ShowAd"); }
}

public class IWChartboostManager
{
    public static IWChartboostManager Instance { get { return Engine.Single<IWChartboostManager>(); } }
    public void Init(string appId, string appSignature) { Services.Calls.Add("Chartboost.Init"); }
    public void ShowInterstitial() { Services.Calls.Add("Chartboost.ShowInterstitial"); }
    public void ShowMoreApps() { Services.Calls.Add("Chartboost.ShowMoreApps"); }
}

public class AmazonReceipt
{
    public string sku;
}

/// <summary>Answers every purchase unpaid, unless a test has called PayNextPurchase.</summary>
public class IWIAPManager
{
    public static IWIAPManager Instance { get { return Engine.Single<IWIAPManager>(); } }
    public event Action<string> OnPurchaseItem;
    bool payNext;

    public void Init(string[] products, string licenseKey) { Services.Calls.Add("IAP.Init " + string.Join(",", products)); }

    public void PayNextPurchase() { payNext = true; }

    public void PurchaseConsumableProduct(string productId, Action<bool> callback)
    {
        Services.Calls.Add("IAP.Purchase " + productId);
        bool paid = payNext;
        payNext = false;
        callback(paid);
        if (paid && OnPurchaseItem != null) OnPurchaseItem(productId);
    }
}

public class IWFacebookApiManager
{
    public static IWFacebookApiManager Instance { get { return Engine.Single<IWFacebookApiManager>(); } }
    bool signedIn;
    public void Init() { Services.Calls.Add("Facebook.Init"); }

    public void SignIn() { signedIn = true; }

    public void PostMessageWithDialog(string url, string message, Action<bool, string> callback)
    {
        Services.Calls.Add("Facebook.Post " + message);
        callback(signedIn, signedIn ? "posted" : "not signed in");
    }
}

public class IWTwitterApiManager
{
    public static IWTwitterApiManager Instance { get { return Engine.Single<IWTwitterApiManager>(); } }
    public void Init() { Services.Calls.Add("Twitter.Init"); }

    public void PostUpdate(string message, Action<bool> callback)
    {
        Services.Calls.Add("Twitter.Post " + message);
        callback(false);
    }
}

public enum GPGToastPlacement { BOTTOM_CENTER }

public class GPGAchievementMetadata
{
    public string achievementId;
    public float progress;
}

public static class PlayGameServices
{
    public static void showAchievements() { Services.Calls.Add("PlayGames.showAchievements"); }
    public static void setAchievementToastSettings(GPGToastPlacement placement, int offset) { Services.Calls.Add("PlayGames.setAchievementToastSettings " + placement); }
    public static bool isSignedIn() { return false; }
    public static List<GPGAchievementMetadata> getAllAchievementMetadata() { return new List<GPGAchievementMetadata>(); }
    public static void incrementAchievement(string achievementId, int numSteps) { Services.Calls.Add("PlayGames.increment " + achievementId + " " + numSteps); }
}
