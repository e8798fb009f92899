/// <summary>
/// States and head-text kinds of the older Unit class.
/// </summary>
public enum ELifeState
{
    None,
    Idle,
    Move,
}

public enum EHeroHeadTextLevel
{
    HP,
    Miss,
}

public enum EBloodBarType
{
    Enemy,
    EnemyBoss,
    Friend,
    ControlHero,
}
