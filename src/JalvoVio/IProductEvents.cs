/*
 * Receives product callbacks: updates with an E_UpdateReason, purchase failures with an
 * E_FailReason, and reaching the maximum level.
 */
using UnityEngine;

namespace JalvoVio{
   using Internal.IAP;

	public interface IProductEvents{

		void OnProductUpdated( ProductInfo prodInfo, E_UpdateReason reason );

		void OnPurchaseFailed( ProductInfo prodInfo, E_FailReason reason );

		void OnLeveledMaxLevelAchieved();
	}
}
