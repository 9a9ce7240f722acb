/*
 * Maps each purchasable mascot to its in-app product and applies purchases. A static table built
 * once in the static constructor pairs CharacterType values with IAPs values, and the two lookups
 * search it linearly in either direction. OnIAPBought logs analytics only for fresh purchases,
 * then either marks the account VIP for NoAds or unlocks the mascot tied to the product and plays
 * the unlock sound.
 */
using System.Collections.Generic;
using UnityEngine;
using static SelbeDor.Transaction.Metric;
using static SelbeDor.Transaction;

public class IAPGameImplementation : MonoBehaviour
{
	private class MascotToProduct
	{
		public CharacterType mascot;
		public IAPs product;
		
		public MascotToProduct(CharacterType mascot, IAPs product)
		{
			this.mascot = mascot;
			this.product = product;
		}
	}
	
	/// <summary>
	/// Holds 31 one-to-one pairs. NoAds has no entry, so it can only be handled by the separate
	/// branch in OnIAPBought.
	/// </summary>
	private static readonly List<MascotToProduct> mascotToProduct;
	
	static IAPGameImplementation()
	{
		List<MascotToProduct> buff = new List<MascotToProduct>();
		buff.Add(new MascotToProduct(CharacterType.Bull, IAPs.WildCow));
		buff.Add(new MascotToProduct(CharacterType.Coyote, IAPs.Coyote));
		buff.Add(new MascotToProduct(CharacterType.Puppy, IAPs.Puppy));
		buff.Add(new MascotToProduct(CharacterType.Buck, IAPs.Deer));
		buff.Add(new MascotToProduct(CharacterType.Insect, IAPs.Insect));
		buff.Add(new MascotToProduct(CharacterType.Knight, IAPs.Knight));
		buff.Add(new MascotToProduct(CharacterType.Astronaut, IAPs.Astronaut));
		buff.Add(new MascotToProduct(CharacterType.Bear, IAPs.Bear));
		buff.Add(new MascotToProduct(CharacterType.Bison, IAPs.Bison));
		buff.Add(new MascotToProduct(CharacterType.Cat, IAPs.WildCat));
		buff.Add(new MascotToProduct(CharacterType.Condor, IAPs.Griffon));
		buff.Add(new MascotToProduct(CharacterType.Diablo, IAPs.Diablo));
		buff.Add(new MascotToProduct(CharacterType.Horse, IAPs.Horse));
		buff.Add(new MascotToProduct(CharacterType.Pitbull, IAPs.Pitbull));
		buff.Add(new MascotToProduct(CharacterType.Robot, IAPs.Robot));
		buff.Add(new MascotToProduct(CharacterType.Teddy, IAPs.Teddy));
		buff.Add(new MascotToProduct(CharacterType.Grizzly, IAPs.WildBear));
		buff.Add(new MascotToProduct(CharacterType.Hawk, IAPs.WildHawk));
		buff.Add(new MascotToProduct(CharacterType.Martin, IAPs.Player));
		buff.Add(new MascotToProduct(CharacterType.Ninja, IAPs.Ninja));
		buff.Add(new MascotToProduct(CharacterType.Badger, IAPs.Badger));
		buff.Add(new MascotToProduct(CharacterType.Youtuber, IAPs.Youtuber));
		buff.Add(new MascotToProduct(CharacterType.Panda, IAPs.Panda));
		buff.Add(new MascotToProduct(CharacterType.TheBoss, IAPs.TheBoss));
		buff.Add(new MascotToProduct(CharacterType.LeBaller, IAPs.Dunker));
		buff.Add(new MascotToProduct(CharacterType.Zombie, IAPs.Zombie));
		buff.Add(new MascotToProduct(CharacterType.Aries, IAPs.Aries));
		buff.Add(new MascotToProduct(CharacterType.Batman, IAPs.Batman));
		buff.Add(new MascotToProduct(CharacterType.Superman, IAPs.Superman));
		buff.Add(new MascotToProduct(CharacterType.Gorilla, IAPs.Gorilla));
		buff.Add(new MascotToProduct(CharacterType.Pelican, IAPs.Pelican));
		mascotToProduct = buff;
	}
	
	public static IAPs GetProductNameFromMascot(CharacterType mascot)
	{
		// A mascot missing from the table makes Find return null, and reading product from it
		// throws NullReferenceException.
		return mascotToProduct.Find(x => x.mascot == mascot).product;
	}
	
	public static CharacterType GetMascotFromProduct(IAPs product)
	{
		// Same rule in reverse: the product must be in the table, so NoAds must never reach this
		// lookup.
		return mascotToProduct.Find(x => x.product == product).mascot;
	}
	
	public void OnIAPBought(IAPs product, bool restoring)
	{
		// Restored purchases skip logging and go straight to re-applying the purchase.
		if(!restoring)
		{
			InApp.Purchased.LogEvent(product.ToString());
			// NoAds is logged with 2 and every mascot product with 1, in both transaction metrics.
			InapBought.LogTransaction(product.ToString(), product == IAPs.NoAds ? 2 : 1);
			EstimatedRevenueSum.LogTransaction(product == IAPs.NoAds ? 2 : 1);
		}
		
		if(product == IAPs.NoAds)
		{
			VIP.SetAccountAsVIP();
		}
		else
		{
			// The mascot comes from the reverse lookup, so any non-NoAds product must have a table
			// entry.
			Singleton<PlayerData>.Instance.Unlock(GetMascotFromProduct(product));
			Singleton<SoundManager>.Instance.PlayMascotUnlocked();
		}
	}
}
