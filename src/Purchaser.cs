using UnityEngine;

// The pro version, bought in the app store (the stand-in in stubs/Billing.cs). On the "Player" object.
public class Purchaser : MonoBehaviour
{
	// Is the pro product owned in the store?
	public bool isPro()
	{
		return Billing.isOwned(GameData.kProductIDSubscription);
	}

	// Asks the store to buy the pro product; only a paid purchase turns the pro version on.
	public void BuyProVer()
	{
		Billing.buy(GameData.kProductIDSubscription, (bool success) =>
		{
			if (success)
			{
				GameData.ProVer = true;
			}
			else
			{
				Debug.Log("Purchase of " + GameData.kProductIDSubscription + " failed");
			}
		});
	}
}
