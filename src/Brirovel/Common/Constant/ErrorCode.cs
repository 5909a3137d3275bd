namespace Brirovel.Common.Constant
{
    /// <summary>Only imported (using static) by Config; nothing is read from it.</summary>
    public static class ErrorCode
    {
    }
}
