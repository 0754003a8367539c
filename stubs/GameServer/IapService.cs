// Stand-in for the IAP service that IAPClient posts to (IAPConfig's IP and Port: this server's port). Both
// ends speak IAPSecurity.Zip'ed JSON (gzip, base64) in the body. Plain in-memory orders:
//   POST /iapservice/ReadytoBuy {userId, productId, price, ...}         -> {code:"0", order_id}  (an order, Created)
//   POST /iapservice/Verify     {userId, productId, orderId, receipt, ...} -> {code:"0", orderId}
//   POST /iapservice/CheckState {orderId, ...}                          -> {code:"0", orderId, state}
// Verify checks the receipt the billing plugin made for the order ({"productId", "purchaseToken"}: the
// order's product, a token no other order used) and delivers the order once: its user gets the product's
// gold from the game server's catalogue (the game's VerifyIAP then reads the new balance). Verifying a
// delivered order again with its receipt answers "0" and delivers nothing. Errors: code "1" (a request
// without a user or product, or not zipped JSON), "2" (no such order, or not this user's and product's),
// "3" (the receipt is not the plugin's receipt for this order). CheckState answers an order's state (Created,
// Delivered).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using LitJson;
using Syrolor.IAP;
using TALTATOR;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>The IAP service, at POST /iapservice/ReadytoBuy and /iapservice/Verify.</summary>
		public readonly IapService iap = new IapService();
	}

	public class IapService
	{
		public const string ReadytoBuyPath = "/iapservice/ReadytoBuy", VerifyPath = "/iapservice/Verify", CheckStatePath = "/iapservice/CheckState";
		public const string Ok = "0", ErrorRequest = "1", ErrorOrder = "2", ErrorReceipt = "3";

		public enum OrderState { Created, Delivered }

		public class Order
		{
			public string orderId, userId, productId, purchaseToken;
			public OrderState state;
		}

		/// <summary>The orders by id.</summary>
		public readonly Dictionary<string, Order> orders = new Dictionary<string, Order>();

		/// <summary>Answers a POST to ReadytoBuy, Verify or CheckState; false for any other request, which it leaves alone.</summary>
		public bool TryAnswer(HttpListenerContext context, Server server)
		{
			string path = context.Request.Url.AbsolutePath;
			if (context.Request.HttpMethod != "POST" || (path != ReadytoBuyPath && path != VerifyPath && path != CheckStatePath)) return false;
			string body = new System.IO.StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
			JsonData answer;
			try
			{
				JsonData request = JsonMapper.ToObject(IAPSecurity.UnZip(body));
				lock (server.sync) answer = path == ReadytoBuyPath ? ReadytoBuy(request) : path == VerifyPath ? Verify(request, server) : CheckState(request);
			}
			catch (Exception)
			{
				answer = Code(ErrorRequest);
			}
			context.Response.ContentType = "text/plain";
			context.Response.Close(Encoding.UTF8.GetBytes(IAPSecurity.Zip(answer.ToJson())), false);
			return true;
		}

		JsonData ReadytoBuy(JsonData request)
		{
			string userId = IAPUtils.GetJsonString(request, "userId"), productId = IAPUtils.GetJsonString(request, "productId");
			if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(productId)) return Code(ErrorRequest);
			var order = new Order { orderId = Guid.NewGuid().ToString("N"), userId = userId, productId = productId };
			orders.Add(order.orderId, order);
			JsonData answer = Code(Ok);
			answer["order_id"] = order.orderId;
			return answer;
		}

		JsonData Verify(JsonData request, Server server)
		{
			Order order;
			string orderId = IAPUtils.GetJsonString(request, "orderId") ?? "";
			if (!orders.TryGetValue(orderId, out order) || order.userId != IAPUtils.GetJsonString(request, "userId") || order.productId != IAPUtils.GetJsonString(request, "productId"))
				return Code(ErrorOrder);
			JsonData receipt = JsonMapper.ToObject(IAPUtils.GetJsonString(request, "receipt") ?? "{}");
			string token = IAPUtils.GetJsonString(receipt, "purchaseToken");
			if (IAPUtils.GetJsonString(receipt, "productId") != order.productId || string.IsNullOrEmpty(token)
				|| orders.Values.Any(o => o != order && o.purchaseToken == token)
				|| (order.state == OrderState.Delivered && order.purchaseToken != token))
				return Code(ErrorReceipt);
			if (order.state == OrderState.Created)
			{
				order.purchaseToken = token;
				order.state = OrderState.Delivered;
				User user;
				proIAPInfo product = server.catalogue.Find(p => p.Id == order.productId);
				if (server.users.TryGetValue(order.userId, out user) && product != null) user.gold += product.Gold;
			}
			JsonData answer = Code(Ok);
			answer["orderId"] = order.orderId;
			return answer;
		}

		JsonData CheckState(JsonData request)
		{
			Order order;
			if (!orders.TryGetValue(IAPUtils.GetJsonString(request, "orderId") ?? "", out order)) return Code(ErrorOrder);
			JsonData answer = Code(Ok);
			answer["orderId"] = order.orderId;
			answer["state"] = order.state.ToString();
			return answer;
		}

		static JsonData Code(string code)
		{
			var json = new JsonData();
			json["code"] = code;
			return json;
		}
	}
}
