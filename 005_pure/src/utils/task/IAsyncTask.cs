namespace pure.utils.task
{
    /// <summary>
    /// A task with a part run off the main thread (RunAsync) and a part run on it (Run);
    /// complete turns true once it has finished.
    /// </summary>
    public interface IAsyncTask
    {
        void RunAsync();

        void Run();

        bool complete { get; }
    }
}
