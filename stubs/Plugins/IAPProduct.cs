// Stands in for the IAP plugin's product: only its id is read.
public class IAPProduct {
	public string productId;
}
