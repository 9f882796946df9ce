/*
 * Starts delegates on the default scheduler and chains continuations so that faults do not go
 * unobserved. RunAsync tasks get a continuation that only reads the exception. Continuation and
 * FromAsync tasks are handed to the shared TaskErrorObserver, which reports their faults only if a
 * handler has been set.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace App.ParameterBlocks
{
    internal static class TaskHelpers
    {
        public static Task RunAsync(Action action)
        {
            // No cancellation token and the default thread pool scheduler, so the action cannot be
            // cancelled before it starts.
            var task = Task.Factory.StartNew(action, CancellationToken.None, TaskCreationOptions.None,
                TaskScheduler.Default);
            ConsumeExceptional(task);
            return task;
        }

        public static Task<T> RunAsync<T>(Func<T> action)
        {
            var task = Task<T>.Factory.StartNew(action, CancellationToken.None, TaskCreationOptions.None,
                TaskScheduler.Default);
            ConsumeExceptional(task);
            return task;
        }

        /// <summary>
        /// Unlike the other overloads, the cancellation token, creation options and scheduler come
        /// from the caller; a cancelled task is not faulted, so the consuming continuation does not
        /// run for it.
        /// </summary>
        public static Task RunAsync(Action action, CancellationToken ct, TaskCreationOptions creationOptions,
            TaskScheduler ts)
        {
            var task = Task.Factory.StartNew(action, ct, creationOptions, ts);
            ConsumeExceptional(task);
            return task;
        }

        public static Task ObserveContinuation(Task task, Action<Task> continuation)
        {
            // The continuation runs whether the antecedent succeeded, faulted or was cancelled;
            // the observer watches the returned continuation task, not the antecedent.
            var taskResult = task.ContinueWith(continuation, TaskScheduler.Default);
            TaskErrorObserver.Instance().Observe(taskResult);
            return taskResult;
        }

        public static Task<T> ObserveContinuation<T>(Task task, Func<Task, T> continuation)
        {
            var taskResult = task.ContinueWith(continuation, TaskScheduler.Default);
            TaskErrorObserver.Instance().Observe(taskResult);
            return taskResult;
        }

        public static Task ObserveContinuation<T>(Task<T> task, Action<Task<T>> continuation)
        {
            var taskResult = task.ContinueWith(continuation, TaskScheduler.Default);
            TaskErrorObserver.Instance().Observe(taskResult);
            return taskResult;
        }

        public static Task<TResult> ObserveContinuation<T, TResult>(Task<T> task, Func<Task<T>, TResult> continuation)
        {
            var taskResult = task.ContinueWith(continuation, TaskScheduler.Default);
            TaskErrorObserver.Instance().Observe(taskResult);
            return taskResult;
        }

        public static Task FromAsyncResult(IAsyncResult iar, Action<IAsyncResult> action)
        {
            // Wraps an already started asynchronous operation; the action receives the
            // IAsyncResult once it completes, and an exception it throws faults the returned task.
            var taskResult = Task.Factory.FromAsync(iar, action);
            TaskErrorObserver.Instance().Observe(taskResult);
            return taskResult;
        }

        public static Task<T> FromAsyncResult<T>(IAsyncResult iar, Func<IAsyncResult, T> action)
        {
            var taskResult = Task.Factory.FromAsync(iar, action);
            TaskErrorObserver.Instance().Observe(taskResult);
            return taskResult;
        }
        
        public static Task<T> FromResult<T>(T tValue)
        {
            // Returns a task that is already completed with tValue, so awaiting it never waits.
            var tc = new TaskCompletionSource<T>();
            tc.SetResult(tValue);
            return tc.Task;
        }

        /// <summary>
        /// 消费任务异常（未处理异常则引发严重错误）
        /// </summary>
        /// <param name="task"></param>
        private static void ConsumeExceptional(Task task)
        {
            // The continuation only touches the exception so it counts as observed.
            task.ContinueWith(t => { var ignored = t.Exception; }, TaskContinuationOptions.OnlyOnFaulted);
        }
    }
}
