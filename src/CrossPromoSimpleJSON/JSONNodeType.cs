/*
 * Kinds of JSON value that a node's Tag reports, plus None.
 */
namespace CrossPromoSimpleJSON {
  public enum JSONNodeType {
    Array,
    Object,
    String,
    Number,
    NullValue,
    Boolean,
    None
  }
}
