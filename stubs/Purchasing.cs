// Plain stand-in for Unity IAP (UnityEngine.Purchasing): products, failure reasons, and a receipt validator that refuses.
using System;

namespace UnityEngine.Purchasing
{
	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }

		public ProductDefinition(string id, string storeSpecificId)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public bool availableToPurchase { get; private set; }
		public string receipt { get; private set; }

		public Product(ProductDefinition definition, bool availableToPurchase, string receipt)
		{
			this.definition = definition;
			this.availableToPurchase = availableToPurchase;
			this.receipt = receipt;
		}
	}

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		ExistingPurchasePending,
		ProductUnavailable,
		SignatureInvalid,
		UserCancelled,
		PaymentDeclined,
		DuplicateTransaction,
		Unknown,
	}
}

namespace UnityEngine.Purchasing.Security
{
	public interface IPurchaseReceipt
	{
		string productID { get; }
		DateTime purchaseDate { get; }
		string transactionID { get; }
	}

	public class IAPSecurityException : Exception
	{
		public IAPSecurityException(string message) : base(message) {}
	}

	/// <summary>
	/// Refuses every receipt (there is no key data), unless a test sets AcceptForTest.
	/// </summary>
	public class CrossPlatformValidator
	{
		/// <summary>
		/// Only tests set this, to make Validate accept. Default false; nothing in the stubs,
		/// the game or the host turns it on.
		/// </summary>
		public static bool AcceptForTest = false;

		private readonly string _bundleId;

		public CrossPlatformValidator(byte[] googleData, byte[] appleData, string bundleId)
		{
			_bundleId = bundleId;
		}

		/// <summary>Accepting, returns one receipt whose product id is the receipt's text.</summary>
		public IPurchaseReceipt[] Validate(string receipt)
		{
			if (!AcceptForTest)
				throw new IAPSecurityException("receipt refused: no key data (" + _bundleId + ")");
			return new IPurchaseReceipt[] { new Receipt { productID = receipt } };
		}

		/// <summary>Back to refusing.</summary>
		public static void Reset()
		{
			AcceptForTest = false;
		}

		private class Receipt : IPurchaseReceipt
		{
			public string productID { get; set; }
			public DateTime purchaseDate { get; set; }
			public string transactionID { get; set; }
		}
	}
}

/// <summary>Holds no key data.</summary>
public static class GooglePlayTangle
{
	public static byte[] Data() { return new byte[0]; }
}

/// <summary>Holds no key data.</summary>
public static class AppleTangle
{
	public static byte[] Data() { return new byte[0]; }
}
