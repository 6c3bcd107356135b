/*
 * One in-app purchase entry in the shop. Awake fills the price and amount labels from config keys
 * built from purchaseid. PurchaseItem looks up the store product ID and starts a consumable
 * purchase. The static PurchaseSuccess credits the purchased currency for a given ID and records
 * analytics per mission level.
 */
using UnityEngine;

public class ShopRealElement : MonoBehaviour
{
    public string purchaseid;
    public UILabel price;
    public UILabel amount;

    void Awake()
    {
        InitElement();
    }

    public void InitElement()
    {
        // Keys are purchaseid plus a suffix. For example, the ID "pack1" reads "pack1Price" and
        // "pack1Amount".
        price.text = ConfigManager.Instance.GetParameterAsString(purchaseid + "Price");
        amount.text = ConfigManager.Instance.GetParameterAsString(purchaseid + "Amount");
    }

    void PurchaseItem()
    {
        Debug.Log("purchase item: " + purchaseid);
        // The store product ID comes from config under purchaseid + "RemoteID", not from
        // purchaseid itself.
        string remoteId = ConfigManager.Instance.GetParameterAsString(purchaseid + "RemoteID");
        IWIAPManager.Instance.PurchaseConsumableProduct(remoteId, (state) =>
        {
            if (state)
            {

            }
        });
    }

    public static void PurchaseSuccess(string purchaseid)
    {
        Debug.Log("purchase success: " + purchaseid);

        string currency = ConfigManager.Instance.GetParameterAsString(purchaseid + "Currency");
        // The configured currency picks the wallet, "Diamonds" or "Coins". Any other value credits
        // nothing, but the analytics below still run.
        switch (currency)
        {
            case "Diamonds":
                GlobalVariables.Diamonds += ConfigManager.Instance.GetParameterAsInt(purchaseid + "Amount");
                break;
            case "Coins":
                GlobalVariables.Coins += ConfigManager.Instance.GetParameterAsInt(purchaseid + "Amount");
                break;
        }

        FlurryAndroid.logEvent("PurchaseItem_" + purchaseid);

        #region flurry for middle
        // Keeps a running spend total per mission level. At level 3, with 0 stored and a
        // PriceFloat of 1.99, the value 1.99 is saved under "MoneyOnLevel3".
        float moneyOnLevel = ConfigManager.Instance.GetParameterAsFloat("MoneyOnLevel" + GlobalVariables.ActiveMissionLevel, 0);
        ConfigManager.Instance.SetParameterAsFloat("MoneyOnLevel" + GlobalVariables.ActiveMissionLevel, moneyOnLevel + ConfigManager.Instance.GetParameterAsFloat(purchaseid + "PriceFloat"));
        
        var parameters = new System.Collections.Generic.Dictionary<string, string>();
        parameters.Add("Level", GlobalVariables.ActiveMissionLevel.ToString());
        parameters.Add("PurchaseId", purchaseid);
        FlurryAndroid.logEvent("PurchaseItemOnLevel", parameters);

        // The IsPurchased flag for the level is set to 1 before logging, so
        // FirstPurchaseItemOnLevel fires once per level.
        int isPurchased = ConfigManager.Instance.GetParameterAsInt("IsPurchased" + GlobalVariables.ActiveMissionLevel, 0);
        if (isPurchased == 0)
        {
            ConfigManager.Instance.SetParameterAsInt("IsPurchased" + GlobalVariables.ActiveMissionLevel, 1);
            var firstPurchaseParameters = new System.Collections.Generic.Dictionary<string, string>();
            firstPurchaseParameters.Add("Level", GlobalVariables.ActiveMissionLevel.ToString());
            firstPurchaseParameters.Add("PurchaseId", purchaseid);
            FlurryAndroid.logEvent("FirstPurchaseItemOnLevel", firstPurchaseParameters);
        }
        #endregion
    }
}
