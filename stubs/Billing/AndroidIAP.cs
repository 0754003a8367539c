// Stand-in for the billing plugin, the Java class com.syrolorgame.iap.AndroidIAP that SyrolorIAPAndroid
// reaches through AndroidJavaClass (the host registers an instance under that name). Its store has a
// catalogue (product id -> price); initialize takes the game's product ids, loadProductInfo succeeds once
// initialized, the price calls answer from the catalogue. A purchase is never paid: buy records it and
// getState answers -2 (cancelled by the user), unless a test's own call sets paid (SetPaid(true)): then
// the state is 1 and a receipt waits (getReceiptPayload, getReceiptInfo) until deleteReceipt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Billing
{
	public class AndroidIAP
	{
		public const int StatePaid = 1, StateCancelled = -2, StateUnknown = -1;

		/// <summary>The store's products: id and price in US dollars.</summary>
		public readonly Dictionary<string, double> catalogue;
		public string publicKey;
		public List<string> productIds;

		bool m_paid;
		readonly Dictionary<string, int> m_states = new Dictionary<string, int>();
		/// <summary>Receipts of paid purchases not yet finished, by payload.</summary>
		readonly Dictionary<string, string> m_receipts = new Dictionary<string, string>();

		public AndroidIAP(Dictionary<string, double> catalogue)
		{
			this.catalogue = catalogue;
		}

		/// <summary>A test's own call: whether the next purchases are paid.</summary>
		public void SetPaid(bool paid) { m_paid = paid; }

		public void initialize(Dictionary<string, object> parameters)
		{
			object value;
			publicKey = parameters.TryGetValue("publicKey", out value) ? value as string : null;
			productIds = parameters.TryGetValue("productIdList", out value) ? ((IEnumerable<object>)value).Select(o => (string)o).ToList() : new List<string>();
		}

		public string getPlatform() { return "android"; }

		public bool loadProductInfo() { return productIds != null; }

		public double getProductPriceAmount(string productId)
		{
			double price;
			return catalogue.TryGetValue(productId, out price) ? price : 0;
		}

		public string getProductPriceLabel(string productId)
		{
			double price;
			return catalogue.TryGetValue(productId, out price) ? "US$" + price.ToString("0.00", CultureInfo.InvariantCulture) : null;
		}

		public bool buy(string productId, string payload)
		{
			if (productIds == null || !productIds.Contains(productId) || !catalogue.ContainsKey(productId)) return false;
			m_states[payload] = m_paid ? StatePaid : StateCancelled;
			if (m_paid) m_receipts[payload] = "{\"productId\":\"" + productId + "\",\"purchaseToken\":\"" + Guid.NewGuid().ToString("N") + "\"}";
			return true;
		}

		public int getState(string payload)
		{
			int state;
			return m_states.TryGetValue(payload, out state) ? state : StateUnknown;
		}

		public string getReceiptPayload() { return m_receipts.Keys.FirstOrDefault(); }

		public string getReceiptPayload(string orderId) { return m_receipts.Keys.FirstOrDefault(p => p.Contains(orderId)); }

		public string getReceiptInfo(string payload)
		{
			string receipt;
			return payload != null && m_receipts.TryGetValue(payload, out receipt) ? receipt : null;
		}

		public void deleteReceipt(string payload)
		{
			if (payload != null) m_receipts.Remove(payload);
		}
	}
}
