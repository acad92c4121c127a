/// <summary>
/// The weapon shop's stat bar for power, fire rate or crit; it fills like a LifeBar.
/// </summary>
public class EnegyBar : LifeBar
{
}
