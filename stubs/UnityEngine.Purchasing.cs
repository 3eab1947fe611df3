/*
 * Stand-in for Unity IAP (UnityEngine.Purchasing). The scripts only import the namespace; no
 * store is reachable, so nothing is ever bought.
 */
namespace UnityEngine.Purchasing
{
    internal static class Store { }
}
