namespace TALTATOR
{
    /// <summary>
    /// The buffs of one character (BuffManager).
    /// </summary>
    public interface IBuffManager
    {
        void AddBuff(Buff buff, int accumulateMaxCount = -1);
        bool HasBuff(Defined.BuffType type);
        Buff GetBuff(Defined.BuffType type);
        void RemoveBuff(Defined.BuffType type);
        void RemoveAllBuffs();
        void UpdateBuffs();
    }
}
