/*
 * Declares a delegate that turns the two strings snapBaseData and snapSecondData into one result
 * string.
 */
namespace JalvoVio {

  public delegate string ConflictResolver (string snapBaseData, string snapSecondData);
}
