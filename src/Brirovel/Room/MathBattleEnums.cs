namespace Brirovel.Room
{
    /// <summary>MULTIBALLOON shows one balloon per seated player.</summary>
    public enum MathBattleGameOption
    {
        MULTIBALLOON
    }

    public enum MathBattleGameType
    {
    }
}
