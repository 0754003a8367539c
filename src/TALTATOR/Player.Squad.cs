namespace TALTATOR
{
    /// <summary>The squad battle's side of a hero: the states it walks, fights and falls through as a squad member.</summary>
    public partial class Player
    {
        /// <summary>
        /// The states (Guard, the default: keep to the formation slot; SquadReturn, Chase, Attack,
        /// Hurt and Death) and the timers that Update runs. The battle is seen from the side, so the
        /// heroes walk the x/y plane by their states and no gravity pulls them off it.
        /// </summary>
        void InitSquad()
        {
            UnityEngine.Rigidbody body = GetGameObject().GetComponent<UnityEngine.Rigidbody>();
            if (body != null)
            {
                body.isKinematic = true;
            }
            m_timerManager = new TimerManager();
            CreateSquadBuffManager();
            returnMoveSpeed = DataCenter.Conf().heroReturnMoveSpeed01;
            AIStateSquadGuard guard = new AIStateSquadGuard(this, "SquadGuard");
            AIStateSquadReturn squadReturn = new AIStateSquadReturn(this, "SquadReturn");
            AIStateChase chase = new AIStateChase(this, "Chase");
            AIStateAttack attack = new AIStateAttack(this, "Attack");
            AIStateHurt hurt = new AIStateHurt(this, "Hurt");
            hurt.enterOnly = true;
            AIStateDeath death = new AIStateDeath(this, "Death");
            AddAIState(guard.name, guard);
            AddAIState(squadReturn.name, squadReturn);
            AddAIState(chase.name, chase);
            AddAIState(attack.name, attack);
            AddAIState(hurt.name, hurt);
            AddAIState(death.name, death);
            SetDefaultAIState(guard);
        }
    }
}
