/// <summary>
/// The hero's mana bar, shown as "mana/max".
/// </summary>
public class ManaBar : UILabel
{
    public void SetValue(float value, float max)
    {
        text = value + "/" + max;
    }
}
