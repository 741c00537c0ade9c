namespace POS.ViewModels
{
    public partial class OrderViewModel
    {
        // Runs the action; after an exception it runs it again until attempts runs are spent, then
        // the last exception is rethrown. The first result is returned.
        private static async Task<T> RetryAsync<T>(Func<Task<T>> action, int attempts)
        {
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    return await action();
                }
                catch when (attempt < attempts)
                {
                }
            }
        }
    }
}
