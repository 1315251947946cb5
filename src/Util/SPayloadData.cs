/*
 * One purchase that Util.CPayLoader keeps under its payload: the product, the store's transaction
 * id and its receipt.
 */
public struct SPayloadData
{
    public string productId;
    public string txId;
    public string receipt;
}
