/// <summary>
/// One entry of the weapon shop. Power, fire rate and crit are bar values from 0 to 1; crit is also
/// the damage of each bullet, and bullet is the ammunition the gun carries into a level.
/// </summary>
public class Gun
{
    private string name;
    private float power;
    private float frate;
    public float Crit;
    public int bullet;
    private int price;

    public Gun(string name, float power, float frate, float crit, int bullet, int price)
    {
        this.name = name;
        this.power = power;
        this.frate = frate;
        this.Crit = crit;
        this.bullet = bullet;
        this.price = price;
    }

    public float GetPower()
    {
        return power;
    }

    public float GetFrate()
    {
        return frate;
    }

    public float GetCrit()
    {
        return Crit;
    }

    public int GetBullet()
    {
        return bullet;
    }

    public int GetPrice()
    {
        return price;
    }
}
