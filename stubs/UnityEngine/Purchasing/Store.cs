// Stand-in for UnityEngine.Purchasing's store: a fake store that answers every purchase unpaid (OnPurchaseFailed).
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider
	{
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var list = new List<Product>();
			foreach (var d in builder.products)
			{
				list.Add(new Product(d, new ProductMetadata(FakeStore.PriceOf(d.id))));
			}
			var controller = new FakeStore.Controller(listener, new ProductCollection(list));
			listener.OnInitialized(controller, controller);
		}
	}

	/// <summary>
	/// Stand-in only: the fake store's price catalog and the test hook that makes a purchase pay.
	/// </summary>
	public static class FakeStore
	{
		/// <summary>
		/// Set by a test only: the next purchase pays (ProcessPurchase) instead of failing. Reset once used.
		/// </summary>
		public static bool PayNextPurchase;

		static readonly Dictionary<string, string> prices = new Dictionary<string, string>
		{
			{ "stars1", "$0.99" },
			{ "stars2", "$1.99" },
			{ "stars3", "$4.99" },
			{ "stars4", "$9.99" },
			{ "remove_ads", "$2.99" },
		};

		internal static string PriceOf(string id)
		{
			string key = id.Substring(id.LastIndexOf('.') + 1);
			return prices.TryGetValue(key, out string price) ? price : "$0.99";
		}

		internal class Controller : IStoreController, IExtensionProvider
		{
			readonly IStoreListener listener;

			public ProductCollection products { get; }

			public Controller(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

			// The answer comes on the next frame, as a real store answers later than the call.
			public void InitiatePurchase(Product product)
			{
				bool pay = PayNextPurchase;
				PayNextPurchase = false;
				var answer = new GameObject("store_answer").AddComponent<Answer>();
				answer.deliver = () =>
				{
					if (pay)
						listener.ProcessPurchase(new PurchaseEventArgs(product));
					else
						listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
				};
			}
		}

		internal class Answer : MonoBehaviour
		{
			internal Action deliver;

			void Update()
			{
				Action a = deliver;
				deliver = null;
				Object.Destroy(gameObject);
				a?.Invoke();
			}
		}
	}
}
