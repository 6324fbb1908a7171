/// <summary>
/// Purchase outcomes, numbered implicitly 0 to 3 in this order.
/// </summary>
public enum InAppPurchaseState{
	Purchased,
	Failed,
	Deferred,
	Restored
}
