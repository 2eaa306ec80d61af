// Plain stand-in for Unity IAP (UnityEngine.Purchasing): products, failure reasons, and a receipt validator that refuses.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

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

		public Product(string id, string storeSpecificId, bool availableToPurchase, string receipt)
			: this(new ProductDefinition(id, storeSpecificId), availableToPurchase, receipt) {}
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
		public IAPSecurityException() {}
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

		/// <summary>
		/// Accepting, returns one receipt read from the string's "key":"value" fields
		/// (productID, transactionID, purchaseDate, case ignored); without a productID field the
		/// whole string is the product id.
		/// </summary>
		public IPurchaseReceipt[] Validate(string receipt)
		{
			if (!AcceptForTest)
				throw new IAPSecurityException("receipt refused: no key data (" + _bundleId + ")");
			if (string.IsNullOrEmpty(receipt))
				throw new IAPSecurityException("empty receipt");

			Dictionary<string, string> fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (Match m in Regex.Matches(receipt, "\"(\\w+)\"\\s*:\\s*\"([^\"]*)\""))
				fields[m.Groups[1].Value] = m.Groups[2].Value;

			string productID, transactionID, date;
			if (!fields.TryGetValue("productID", out productID)) productID = receipt;
			if (!fields.TryGetValue("transactionID", out transactionID)) transactionID = string.Empty;
			DateTime purchaseDate = DateTime.MinValue;
			if (fields.TryGetValue("purchaseDate", out date))
				DateTime.TryParse(date, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out purchaseDate);
			return new IPurchaseReceipt[] { new Receipt(productID, purchaseDate, transactionID) };
		}

		/// <summary>Back to refusing.</summary>
		public static void Reset()
		{
			AcceptForTest = false;
		}

		private class Receipt : IPurchaseReceipt
		{
			public string productID { get; private set; }
			public DateTime purchaseDate { get; private set; }
			public string transactionID { get; private set; }

			public Receipt(string productID, DateTime purchaseDate, string transactionID)
			{
				this.productID = productID;
				this.purchaseDate = purchaseDate;
				this.transactionID = transactionID;
			}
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
