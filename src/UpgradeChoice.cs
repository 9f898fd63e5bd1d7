/// <summary>
/// Pairs one offered upgrade with the spell instance it would modify.
/// </summary>
[System.Serializable]
public class UpgradeChoice
{
    public SpellUpgrade upgrade;
    public SpellInstance spell;
}
