/*
 * Chooses between two JSON text layouts, Compact at 0 and Indent at 1.
 */
namespace CrossPromoSimpleJSON {
  public enum JSONTextMode {
    Compact,
    Indent
  }
}
