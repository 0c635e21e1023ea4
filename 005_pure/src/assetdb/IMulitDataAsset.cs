namespace pure.assetdb
{
    /// <summary>
    /// A data asset file that holds several named items of T (state machines, trees).
    /// </summary>
    public interface IMulitDataAsset<T>
    {
        T GetData(string fileName);

        bool Contains(string fileName);
    }
}
