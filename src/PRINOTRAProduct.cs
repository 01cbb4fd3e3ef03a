/*
 * Holds one store product. Its id, pack count and product type are read from a JSON node when it
 * is built. The billing-plugin product, localized price and numeric price are attached later
 * through setters. The currency code and localized price getters return an empty string until
 * those values are set.
 */
using SimpleJSON;
using VoxelBusters.NativePlugins;
using static Payments;

public class PRINOTRAProduct{
	private int id;
    private BillingProduct billingProduct;
    private TypeProduct typeProduct;
    private string localizedPrice;
    private float price;
    private int packs;
    
    /// <summary>
    /// Id and packs arrive as strings and are parsed, so a non-numeric value makes int.Parse throw
    /// FormatException. "tipo" is parsed the same way and cast to TypeProduct with no range check.
    /// </summary>
    public PRINOTRAProduct(JSONNode data){
    	id = int.Parse((string)data["id"]);
		packs = int.Parse((string)data["packs"]);
        typeProduct = ((TypeProduct)int.Parse(data["tipo"].Value));
    }

    public void SetBillingProduct(BillingProduct newBillingProduct)
    {
    	billingProduct = newBillingProduct;
    }

    public BillingProduct GetBillingProduct(){
    	return billingProduct;
    }

    public string GetCurrencyCode () {
        if (billingProduct == null || billingProduct.CurrencyCode == null) {
            return string.Empty;
        }
        return billingProduct.CurrencyCode;
    }

    public TypeProduct GetTypeProduct()
    {
    	return typeProduct;
    }

    public void SetLocalizedPrice(string price)
    {
        localizedPrice = price;
    }

    public string GetLocalizedPrice()
    {
        if (localizedPrice == null)
        {
            return string.Empty;
        }
        return localizedPrice;
    }

    public float Price
    {
        get { return price; }
        set { this.price = value; }
    }

    public int GetID()
    {
    	return id;
    }

    public int GetPacks()
    {
        return packs;
    }
}
