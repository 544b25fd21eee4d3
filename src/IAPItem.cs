/// <summary>
/// Serializable record of one purchasable item: id, name, type, amount and price, filled in by the
/// constructor.
/// </summary>
[System.Serializable]
public struct IAPItem
{
    public string id;
    public string name;
    public string type;
    public int amount;
    public float price;

    public IAPItem(string id, string name, string type, int amount, float price)
    {
        this.id = id;
        this.name = name;
        this.type = type;
        this.amount = amount;
        this.price = price;
    }
}
