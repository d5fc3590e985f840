// Stand-in for the Task results of the Firebase SDK (Firebase): the work is done when the task is handed out; ContinueWith runs the handler on the main thread at the next frame.
using System;
using ServiceStandIns;

namespace Firebase
{
    public class FirebaseTask
    {
        public AggregateException Exception { get; protected set; }
        public bool IsCompleted => true;
        public bool IsFaulted => Exception != null;
        public bool IsCanceled => false;

        public void ContinueWith(Action<FirebaseTask> continuation) => NextFrame.Post(() => continuation(this));

        internal static FirebaseTask Run(Action work)
        {
            var task = new FirebaseTask();
            try { work(); }
            catch (Exception e) { task.Exception = new AggregateException(e); }
            return task;
        }

        internal static FirebaseTask<T> FromResult<T>(T result) => new FirebaseTask<T>(result, null);
        internal static FirebaseTask<T> Fail<T>(string message) => new FirebaseTask<T>(default, new AggregateException(new FirebaseException(message)));
    }

    public class FirebaseTask<T> : FirebaseTask
    {
        readonly T result;

        internal FirebaseTask(T result, AggregateException exception)
        {
            this.result = result;
            Exception = exception;
        }

        public T Result => IsFaulted ? throw Exception : result;

        public void ContinueWith(Action<FirebaseTask<T>> continuation) => NextFrame.Post(() => continuation(this));
    }

    public class FirebaseException : Exception
    {
        public FirebaseException(string message) : base(message) { }
    }
}
