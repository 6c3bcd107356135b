/*
 * Holds the shop's purchase entries in an Inspector-assigned array and has no behaviour of its
 * own.
 */
using UnityEngine;

public class ShopRealWindow : MonoBehaviour
{
    public ShopRealElement[] purchaseElements;
}
