/*
 * Routes faults of observed tasks to one process-wide exception callback: the single instance is
 * created lazily on the first Instance call, SetErrorHandler stores the callback, and Observe
 * attaches a fault-only continuation that forwards the task's exception.
 */
using System;
using System.Threading.Tasks;

namespace App.ParameterBlocks
{
    internal sealed class TaskErrorObserver
    {
        private Action<Exception> _exceptionHandler;
        private static readonly Lazy<TaskErrorObserver> Lazy = new Lazy<TaskErrorObserver>(() => new TaskErrorObserver());

        public static TaskErrorObserver Instance()
        {
            return Lazy.Value;
        }

        public void SetErrorHandler(Action<Exception> callback)
        {
            if (_exceptionHandler != callback)
            {
                _exceptionHandler = callback;
            }
        }

        /// <summary>
        /// 附加异常处理器。
        /// </summary>
        /// <param name="task"></param>
        public void Observe(Task task)
        {
            // Tasks passed in before any handler is set get no continuation, so a handler set
            // later never sees their faults.
            if (_exceptionHandler == null)
            {
                return;
            }

            task.ContinueWith(OnException, TaskContinuationOptions.OnlyOnFaulted);
        }

        private void OnException(Task obj)
        {
            if (obj?.Exception != null && obj.Exception.InnerException != null &&
                !(obj.Exception.InnerException is OperationCanceledException))
            {
                _exceptionHandler(obj.Exception);
            }
        }
    }
}
