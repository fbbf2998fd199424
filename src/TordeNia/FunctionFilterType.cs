namespace TordeNia
{
    /// <summary>
    /// How FunctionCacherWorker drops duplicates; Settings.FunctionFilterIndex holds the value as
    /// an int.
    /// </summary>
    public enum FunctionFilterType
    {
        ByName,
        ByCode,
        None
    }
}
