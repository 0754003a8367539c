/// <summary>
/// Other names of battle values that callers use.
/// </summary>
public partial class Defined {
    /// <summary>
    /// A unit's side by its OMH2ActiveObject.Clique: POSITIVE is the players' side.
    /// </summary>
    public static class CLIQUE_TYPE {
        public const TALTATOR.OMH2ActiveObject.Clique POSITIVE = TALTATOR.OMH2ActiveObject.Clique.Player;
    }
}
