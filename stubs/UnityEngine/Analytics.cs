// Stands in for Unity's UnityEngine.Cloud.Analytics.UnityAnalytics: events are printed.
using System;

namespace UnityEngine.Cloud.Analytics
{
	public static class UnityAnalytics
	{
		/// <summary>
		/// Only prints the transaction, where Unity's version sends it to its analytics service.
		/// </summary>
		public static void Transaction(string productId, decimal amount, string currency, string receipt, string signature) =>
			Console.WriteLine($"UnityAnalytics.Transaction {productId} {amount} {currency} receipt={receipt ?? "none"} signature={signature ?? "none"}");
	}
}
