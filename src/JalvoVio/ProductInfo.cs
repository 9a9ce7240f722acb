/*
 * Defines the enums that describe a product's type and currency, why it was updated and why a
 * purchase failed.
 */
namespace JalvoVio {
  namespace Internal.IAP {

    public enum E_ProductType {
      Consumable,
      NonConsumable,
      Leveled
    }

    public enum E_Currency {
      Coins,
      Money
    }

    public enum E_UpdateReason {
      BoughtCoins,
      BoughtMoney,
      Update,
      Used
    }

    public enum E_FailReason {
      NonConsumableAlreadyPurchased,
      LeveledMax,
      NoMoney
    }
  }
}
