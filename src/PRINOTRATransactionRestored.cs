/*
 * Represents a restored purchase rebuilt from stored strings rather than from a live plugin
 * transaction. It overrides the getters to return those strings and always reports itself as
 * restored.
 */
using VoxelBusters.NativePlugins;

public class PRINOTRATransactionRestored : PRINOTRATransaction{
    private string rawData;
    private string receipt;
    private string price;
    private string transactionID;
    private string bundle;
    
    /// <summary>
    /// Uses the base class's protected constructor, so no plugin transaction is held, and every
    /// base getter that would read one is overridden here.
    /// </summary>
    public PRINOTRATransactionRestored(string rawData, string receipt, string transactionID, PRINOTRAProduct product, string temporalPaymentReference){
		this.rawData = rawData;
		this.receipt = receipt;
		this.transactionID = transactionID;
        this.temporalPaymentReference = temporalPaymentReference;
		this.product = product;
    }

	public override string GetRawPurchaseData(){
		return rawData;
    }

	public override string GetTransactionReceipt(){
		return receipt;
    }

    public override string GetTransactionIdentifier()
    {
        return this.transactionID;
    }

    public override bool IsRestored()
    {
        return true;
    }
        
}
