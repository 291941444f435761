// Stand-in for Xamarin.InAppBilling (Google Play billing): answers unpaid.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;

namespace Xamarin.InAppBilling
{
	public class InAppBillingServiceConnection
	{
		bool connected;

		public event Action OnConnected;

		public InAppBillingHandler BillingHandler { get; private set; }

		/// <summary>
		/// The public key is ignored, so no purchase signature is ever checked.
		/// </summary>
		public InAppBillingServiceConnection (Activity activity, string publicKey)
		{
			BillingHandler = new InAppBillingHandler (activity);
		}

		public void Connect ()
		{
			// Raises OnConnected on the main thread without binding any billing service, unlike
			// the library, which waits for Google Play's service.
			connected = true;
			new Handler (Looper.MainLooper).Post (() => {
				if (connected && OnConnected != null)
					OnConnected ();
			});
		}

		public void Disconnect ()
		{
			connected = false;
		}
	}

	public class InAppBillingHandler
	{
		const int PurchaseRequestCode = 1001;
		readonly Activity activity;

		internal InAppBillingHandler (Activity activity)
		{
			this.activity = activity;
		}

		public Task<IList<Product>> QueryInventoryAsync (IList<string> skuList, string itemType)
		{
			IList<Product> products = StandInStore.ListsProducts ? skuList.Select (sku => new Product { ProductId = sku }).ToList () : new List<Product> ();
			return Task.FromResult (products);
		}

		public IList<Purchase> GetPurchases (string itemType)
		{
			lock (StandInStore.purchases)
				return StandInStore.purchases.ToList ();
		}

		// Starts Google Play's purchase screen for the activity's result. That screen is not on the device:
		// it ends Canceled, and nothing is bought.
		public void BuyProduct (Product product)
		{
			activity.StartActivityForResult (new Intent ("com.android.vending.billing.PURCHASE"), PurchaseRequestCode);
		}

		/// <summary>
		/// Empty, unlike the library's, which reads the purchase from the result.
		/// </summary>
		public void HandleActivityResult (int requestCode, Result resultCode, Intent data)
		{
		}

		public bool ConsumePurchase (Purchase purchase)
		{
			lock (StandInStore.purchases)
				return StandInStore.purchases.RemoveAll (p => p.ProductId == purchase.ProductId) > 0;
		}
	}

	public class Product
	{
		public string ProductId { get; set; }
	}

	public class Purchase
	{
		public string ProductId { get; set; }
	}

	public static class ItemType
	{
		public const string Product = "inapp";
		public const string Subscription = "subs";
	}

	// For tests only: whether the store lists the SKUs asked, and the purchases a test records.
	public static class StandInStore
	{
		internal static readonly List<Purchase> purchases = new List<Purchase> ();

		public static bool ListsProducts = true;

		public static void RecordPurchase (string productId)
		{
			lock (purchases)
				purchases.Add (new Purchase { ProductId = productId });
		}

		public static void Clear ()
		{
			lock (purchases)
				purchases.Clear ();
			ListsProducts = true;
		}
	}
}
