/// <summary>
/// One hit handed to BUnitbase.DecHp. AttackUnit is null for buff ticks and reflected damage.
/// </summary>
public class DamageResult
{
    public int Damage;
    public EDamageType Type;
    public BUnitbase AttackUnit;
    public SkillBase skill;
}
