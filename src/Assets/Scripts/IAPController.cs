/*
 * Persistent singleton around the IAP plugin that initialises it, fetches product data for the map
 * pack, buys the pack and reports whether the player owns it. Awake keeps the first instance,
 * survives scene loads, and destroys any later duplicate. hasMapPack checks an override flag, then
 * a PlayerPrefs flag written on a successful purchase, then the Android purchased-items list.
 */
using UnityEngine;

public class IAPController : MonoBehaviour 
{
	#region static properties

	public static IAPController instance;

	#endregion

    public string iOSMapPackProductId;
    public string androidMapPackProductId;
    private IAPProduct[] productArray;

    public bool overrideHasMapPack;

    public string androidPublicKey = "YOUR_ANDROID_PUBLIC_KEY";

	#region MonoBehaviour

	void Awake()
	{
		if( instance )
			DestroyImmediate( gameObject );
		else
		{
			DontDestroyOnLoad( gameObject );
			instance = this;

			IAP.init( androidPublicKey );

			// Requests the platform-specific product ids; the callback stores the result and logs
			// it.
			IAP.requestProductData( new string[] { iOSMapPackProductId },
								    new string[] { androidMapPackProductId },
								    productList =>
			{
				Debug.Log( "Product list received" );
				productArray = productList.ToArray();

				printProducts();
			});
		}
	}

	#endregion

    private void printProducts() {
        if (productArray != null) {
            for (int i = 0; i < productArray.Length; i++) {
                Debug.Log("Product "+i+": "+productArray[i].productId);
            }
        }
        if (IAP.androidPurchasedItems != null) {
            for (int i = 0; i < IAP.androidPurchasedItems.Count; i++) {
                Debug.Log("Product Purchased Already "+i+": "+IAP.androidPurchasedItems[i].productId);
            }
        }
    }

    public void promptForMapPack() {
        GoogleAnalytics.logScreen("Prompt Map Pack");
        string productId = androidMapPackProductId;
		// The purchase always uses the Android product id.
		IAP.purchaseNonconsumableProduct( productId, ( didSucceed, error ) =>
		{
			Debug.Log( "purchasing product " + productId + " result: " + didSucceed );
			if( !didSucceed )
			{
				Debug.Log( "purchase error: " + error );
			}
            if(didSucceed) {
                // Saves ownership locally so hasMapPack succeeds even without the store's
                // purchased list.
                PlayerPrefs.SetInt("mappack", 1);
                GoogleAnalytics.logScreen("Purchased Map Pack");
            }
		});
    }

    /// <summary>
    /// Returns true on the first passing check, in this order: override, saved flag, Android
    /// purchase record.
    /// </summary>
    public bool hasMapPack() {
        if (overrideHasMapPack) {
            return true;
        }
        if (PlayerPrefs.GetInt("mappack") == 1) {
            return true;
        }
        if (IAP.androidPurchasedItems != null) {
            for (int i = 0; i < IAP.androidPurchasedItems.Count; i++) {
                if (IAP.androidPurchasedItems[i].productId.Equals(androidMapPackProductId)) {
                    return true;
                }
            }
        }
        return false;
    }

}
