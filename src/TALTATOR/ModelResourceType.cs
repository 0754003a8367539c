namespace TALTATOR
{
    /// <summary>
    /// Effect rows (Effect.xml, by index) that the battle pools by name: the air strike's blast.
    /// The icicle hit has no row in the data, so its pool is never made (-1).
    /// </summary>
    public enum ModelResourceType
    {
        Bullet_IcicleHit = -1,
        Bullet_Bomb = Defined.SURVIVAL_EFFECT_TYPE.chi_boom_kongtou,
    }
}
