/*
 * Pairs a billing-plugin transaction with the product bought and a temporary payment reference.
 * Purchase data, receipt, identifier and restored state are read from the wrapped plugin
 * transaction through virtual getters, so a subclass can supply them from elsewhere. The protected
 * parameterless constructor lets such a subclass build an instance without any plugin transaction.
 */
using VoxelBusters.NativePlugins;
using static Payments;

public class PRINOTRATransaction{
	private BillingTransaction transaction;
	protected PRINOTRAProduct product;
    protected string temporalPaymentReference;

	protected PRINOTRATransaction(){
	}

    public PRINOTRATransaction(BillingTransaction transaction, PRINOTRAProduct product, string temporalPaymentReference)
    {
        this.transaction = transaction;
    	this.product = product;
        this.temporalPaymentReference = temporalPaymentReference;
    }

    /// <summary>
    /// Replaces the wrapped plugin transaction that every non-overridden virtual getter reads from.
    /// </summary>
    public void SetPluginTransaction(BillingTransaction newTransaction)
    {
        this.transaction = newTransaction;
    }

    public virtual string GetRawPurchaseData()
    {
        return this.transaction.RawPurchaseData;
    }

    public virtual string GetTransactionReceipt()
    {
        return this.transaction.TransactionReceipt;
    }

    public virtual string GetTransactionIdentifier()
    {
        return this.transaction.TransactionIdentifier;
    }

    public PRINOTRAProduct GetProduct()
    {
    	return product;
    }

    public string GetTemporalPaymentReference()
    {
        return this.temporalPaymentReference;
    }

    public virtual bool IsRestored()
    {
        return this.transaction.TransactionState == eBillingTransactionState.RESTORED;
    }

}
