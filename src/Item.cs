/// <summary>
/// One entry of the item shop: its name, the detail text shown when it is focused, and its price
/// (above 100 in coins, below 100 in gems).
/// </summary>
public class Item
{
    private string name;
    private string detail;
    private int price;

    public Item(string name, string detail, int price)
    {
        this.name = name;
        this.detail = detail;
        this.price = price;
    }

    public string GetName()
    {
        return name;
    }

    public string GetDetail()
    {
        return detail;
    }

    public int GetPrice()
    {
        return price;
    }
}
