/// <summary>
/// The hero's stats: mana points now and at most.
/// </summary>
public class HeroStats
{
    public enum StatType { Default, FireRate, AttackPower }

    public class Stat
    {
        public float Value;
        public float maxValue = 100;
    }

    public Stat MP = new Stat();
}
