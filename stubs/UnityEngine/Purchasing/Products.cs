// Stand-in for UnityEngine.Purchasing's products: ids, types, price texts and the collection a store controller holds.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable,
	}

	public class ProductDefinition
	{
		public string id { get; }
		public ProductType type { get; }

		public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; }

		public ProductMetadata(string priceString) { localizedPriceString = priceString; }
	}

	public class Product
	{
		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; }
		/// <summary>
		/// Always true in this stub, unlike Unity IAP, where it follows whether the store reported
		/// the product as purchasable.
		/// </summary>
		public bool availableToPurchase => true;

		internal Product(ProductDefinition definition, ProductMetadata metadata) { this.definition = definition; this.metadata = metadata; }
	}

	public class ProductCollection
	{
		readonly List<Product> list;

		internal ProductCollection(List<Product> list) { this.list = list; }

		public Product[] all => list.ToArray();

		public Product WithID(string id) => list.Find(p => p.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }

		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending,
	}

	public enum PurchaseFailureReason
	{
		UserCancelled,
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
	}
}
