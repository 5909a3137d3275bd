namespace EduGame.APIDataType
{
    /// <summary>A daily quest's data; UIGlobal names it (through an alias) and reads nothing of it.</summary>
    public class QuestData
    {
    }
}
