namespace Brirovel.Room
{
    /// <summary>SINGLEBALLOON shows one board for all; MULTIBALLOON one balloon per seated player.</summary>
    public enum MathBattleGameOption
    {
        SINGLEBALLOON,
        MULTIBALLOON
    }

    public enum MathBattleGameType
    {
    }
}
