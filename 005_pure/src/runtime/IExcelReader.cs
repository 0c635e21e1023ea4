namespace pure.runtime
{
    /// <summary>
    /// The table reader a host may hand to DataManager.excelReader; the game reads its tables
    /// through Lua (BridgeDataManager) and calls nothing on it.
    /// </summary>
    public interface IExcelReader
    {
    }
}
