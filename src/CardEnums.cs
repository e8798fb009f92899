/// <summary>
/// ItemConfig.Type of the cards: 3 is the equipment card with stars (subtypes 1-2 are weapons
/// that change the hero's look), 4 and 5 the rarer kinds OpenBoxUI draws.
/// </summary>
public enum ECardType
{
    Equip = 3,
    ECardType_star = 3,
    Build = 4,
    Hero = 5,
}

/// <summary>
/// HeroConfig.Type; type 1 is the mage that ESkillType_AddAtt_fashi buffs.
/// </summary>
public enum EHeroType
{
    EHeroType_fashi = 1,
}

/// <summary>
/// HeroData.baseAtt indexes, the same slots as EAttID (hp, mp, attack, miss, crit), filled from
/// HeroConfig.Att_value[0..2] and TrainData[0..4].
/// </summary>
public enum ATTENUM
{
    GJ = 1,
    MF = 2,
    FY = 3,
    SD = 4,
    BJ = 5,
}

/// <summary>
/// HeroConfig.Profession (numbered as HeroConfig.Type: 1 mage, 2 warrior, 3 guardian, 4 archer):
/// the kinds the trials put in the front row.
/// </summary>
public enum PROFESSION
{
    TANK = 2,
    DEFEND = 3,
}

/// <summary>
/// ItemConfig.Type as the trials read it: weapons fill slots 0-2, shields slots 3-4.
/// </summary>
public enum EQUIPTYPE
{
    WEAPON = 3,
    SHIELD = 4,
    FRAGMENTS = 5,
}

/// <summary>
/// Weapon ItemConfig.Subtype of the attack kind.
/// </summary>
public enum HEROTYPE
{
    ATTACK = 1,
}
