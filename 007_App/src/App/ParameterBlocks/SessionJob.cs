namespace App.ParameterBlocks
{
    /// <summary>
    /// A job of a session: RunAsync runs it on the session context with its parameters and a time value
    /// (-1 = none), and gives its result as a task.
    /// </summary>
    internal abstract class SessionJob<TParam, TResult>
    {
        protected readonly SessionContext context;

        protected SessionJob(SessionContext context)
        {
            this.context = context;
        }

        internal System.Threading.Tasks.Task<TResult> RunAsync(TParam parameters, int milliseconds)
        {
            return context.Run(() => Run(parameters, milliseconds));
        }

        protected abstract TResult Run(TParam parameters, int milliseconds);
    }
}
