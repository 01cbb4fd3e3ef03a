/*
 * Purchases with real money. The products come from the server with the login data; the store
 * gives their localized prices. A purchase first registers a temporary payment on the server, then
 * asks the store; a completed store transaction is confirmed with the server (insertPago) and only
 * then handed to the caller's callback. A failed or cancelled one ends the purchase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using VoxelBusters.NativePlugins;

public class Payments
{
    /// <summary>
    /// The values are fixed at 1 to 4, so a cast integer maps onto them directly; Offer is the type
    /// that makes InitPayments set up OfferManager.
    /// </summary>
    public enum TypeProduct
    {
        Pack = 1,
        PackPremium = 2,
        Tournament = 3,
        Offer = 4
    }

    private static Payments _instance;

    /// <summary>
    /// Created on first use. Only the constructor subscribes to the Billing events, so store
    /// replies are handled only once this has been read.
    /// </summary>
    public static Payments instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Payments();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Only one purchase runs at a time. paying guards it from BuyProduct until the store fails or
    /// the server answers the confirmation, and buying, buyCallback and temporalPaymentReference
    /// belong to that purchase.
    /// </summary>
    private List<PRINOTRAProduct> products = new List<PRINOTRAProduct>();
    private bool paying;
    private PRINOTRAProduct buying;
    private Action<PRINOTRAProduct, JSONNode> buyCallback;
    private string temporalPaymentReference;

    private Payments()
    {
        Billing.DidFinishProductsRequestEvent += DidFinishProductsRequestEvent;
        Billing.DidFinishProductPurchaseEvent += DidFinishProductPurchaseEvent;
        Billing.DidFinishRestoringPurchasesEvent += DidFinishRestoringPurchasesEvent;
    }

    /// <summary>
    /// Replaces the whole product list with the server's. Each product's store entry and Price come
    /// from the same node. An Offer product also sets up OfferManager; with several offers, the
    /// last one wins. The store request that follows fills in the localized prices later, through
    /// DidFinishProductsRequestEvent.
    /// </summary>
    public void InitPayments(JSONNode purchases)
    {
        products = new List<PRINOTRAProduct>();
        foreach (JSONNode node in purchases.Childs)
        {
            var product = new PRINOTRAProduct(node);
            product.SetBillingProduct(new BillingProduct
            {
                ProductIdentifier = node["identifier"].Value,
                Name = node["name"].Value,
                Price = node["price"].AsFloat,
                CurrencyCode = node["currency"].Value
            });
            product.Price = node["price"].AsFloat;
            products.Add(product);
            if (product.GetTypeProduct() == TypeProduct.Offer)
            {
                OfferManager.Init(product, node["offer"]);
            }
        }
        NPBinding.Billing.RequestForBillingProducts(products.Select(p => p.GetBillingProduct()).ToArray());
    }

    /// <summary>
    /// Matches store entries to products by identifier. A store entry with no matching product is
    /// skipped, and a product the store does not return keeps no localized price.
    /// </summary>
    private void DidFinishProductsRequestEvent(BillingProduct[] storeProducts, string error)
    {
        foreach (BillingProduct storeProduct in storeProducts)
        {
            PRINOTRAProduct product = products.FirstOrDefault(p => p.GetBillingProduct().ProductIdentifier == storeProduct.ProductIdentifier);
            if (product != null)
            {
                product.SetLocalizedPrice(storeProduct.LocalizedPrice);
            }
        }
    }

    public bool HasProducts()
    {
        return products.Count > 0;
    }

    /// <summary>
    /// Returns the first product with both the type and the pack count, or null if none matches.
    /// </summary>
    public PRINOTRAProduct GetProductByType(TypeProduct type, int packs)
    {
        return products.FirstOrDefault(p => p.GetTypeProduct() == type && p.GetPacks() == packs);
    }

    public PRINOTRAProduct GetTournamentPaymentBundle()
    {
        return products.FirstOrDefault(p => p.GetTypeProduct() == TypeProduct.Tournament);
    }

    public bool IsPaying()
    {
        return paying;
    }

    /// <summary>
    /// Ignored while a purchase is in progress or when the product is null. Step one registers the
    /// temporary payment on the server; the store is only asked in InsertTemporalPaymentCB.
    /// </summary>
    public void BuyProduct(PRINOTRAProduct product, Action<PRINOTRAProduct, JSONNode> callback)
    {
        if (paying || product == null)
        {
            return;
        }
        paying = true;
        buying = product;
        buyCallback = callback;
        Services.instance.insertTemporalPayment(product.GetBillingProduct().ProductIdentifier, InsertTemporalPaymentCB);
    }

    private void InsertTemporalPaymentCB(JSONNode response)
    {
        // A rejected temporary payment clears paying, so a new purchase can start; the caller's
        // callback is never called.
        if (!Services.IsCorrectStatus(response["status"].AsInt))
        {
            paying = false;
            return;
        }
        // Kept so that the confirmation in DidFinishProductPurchaseEvent can quote this server
        // reference.
        temporalPaymentReference = response["InAPPPurchases"]["referencia"].Value;
        NPBinding.Billing.BuyProduct(buying.GetBillingProduct());
    }

    private void DidFinishProductPurchaseEvent(BillingTransaction transaction)
    {
        // Skips transactions while no purchase is running, and transactions for any product other
        // than the one being bought.
        if (!paying || transaction.ProductIdentifier != buying.GetBillingProduct().ProductIdentifier)
        {
            return;
        }
        // Any state other than PURCHASED ends the purchase with no server call and no callback.
        if (transaction.TransactionState != eBillingTransactionState.PURCHASED)
        {
            Debug.Log("Purchase of " + transaction.ProductIdentifier + " not completed: " + transaction.Error);
            paying = false;
            return;
        }
        PRINOTRAProduct product = buying;
        Action<PRINOTRAProduct, JSONNode> callback = buyCallback;
        // paying stays set until the server answers. Any answer then clears it, but only a correct
        // status records the sale in analytics and calls the caller's callback.
        Services.instance.buyProductRealMoney(new PRINOTRATransaction(transaction, product, temporalPaymentReference), response =>
        {
            paying = false;
            if (!Services.IsCorrectStatus(response["status"].AsInt))
            {
                return;
            }
            AnalyticsPRINOTRA.product_buyed(transaction.TransactionIdentifier, transaction.ProductIdentifier, product.Price, product.GetPacks(), product.GetCurrencyCode(), product.GetTypeProduct());
            callback(product, response);
        });
    }

    /// <summary>
    /// Asks the store for purchases that were paid but never confirmed with the server.
    /// </summary>
    public void RestorePurchase()
    {
        NPBinding.Billing.RestorePurchases();
    }

    /// <summary>
    /// Only RESTORED transactions for a known product are confirmed. They carry an empty reference,
    /// since no temporary payment was made, and the server reply is ignored. The paying state is
    /// not touched.
    /// </summary>
    private void DidFinishRestoringPurchasesEvent(BillingTransaction[] transactions, string error)
    {
        foreach (BillingTransaction transaction in transactions.Where(t => t.TransactionState == eBillingTransactionState.RESTORED))
        {
            PRINOTRAProduct product = products.FirstOrDefault(p => p.GetBillingProduct().ProductIdentifier == transaction.ProductIdentifier);
            if (product != null)
            {
                Services.instance.buyProductRealMoney(new PRINOTRATransactionRestored(transaction.RawPurchaseData, transaction.TransactionReceipt, transaction.TransactionIdentifier, product, string.Empty), response => { });
            }
        }
    }
}
