// Stand-in for MvvmCross (not served here): only the members the core calls.
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace MvvmCross.Commands
{
    public interface IMvxCommand : ICommand
    {
        void Execute();
    }

    public interface IMvxCommand<T> : ICommand
    {
        void Execute(T parameter);
    }

    public interface IMvxAsyncCommand : IMvxCommand
    {
        Task ExecuteAsync(object parameter = null);
    }

    public interface IMvxAsyncCommand<T> : IMvxCommand<T>
    {
        Task ExecuteAsync(T parameter);
    }

    /// <summary>
    /// CanExecuteChanged for the commands below; a command runs its delegate only while CanExecute holds.
    /// </summary>
    public abstract class MvxCommandBase
    {
        /// <summary>
        /// The event holds its handlers strongly and RaiseCanExecuteChanged calls them directly,
        /// unlike MvvmCross, whose command base by default keeps CanExecuteChanged handlers through
        /// a weak command helper.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>A missing parameter of a value type is taken as its default.</summary>
        protected static T Parameter<T>(object parameter)
        {
            return parameter == null ? default : (T)parameter;
        }
    }

    public class MvxCommand : MvxCommandBase, IMvxCommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public MvxCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter = null)
        {
            return _canExecute == null || _canExecute();
        }

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
            {
                _execute();
            }
        }

        public void Execute()
        {
            Execute(null);
        }
    }

    public class MvxCommand<T> : MvxCommandBase, IMvxCommand, IMvxCommand<T>
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(Parameter<T>(parameter));
        }

        public void Execute(object parameter)
        {
            Execute(Parameter<T>(parameter));
        }

        public void Execute(T parameter)
        {
            if (_canExecute == null || _canExecute(parameter))
            {
                _execute(parameter);
            }
        }

        public void Execute()
        {
            Execute(default(T));
        }
    }

    /// <summary>
    /// Runs an asynchronous delegate. Execute starts it without waiting; ExecuteAsync returns its task.
    /// Unless concurrent executions are allowed, a command that is still running does not start again.
    /// </summary>
    public abstract class MvxAsyncCommandBase : MvxCommandBase
    {
        private readonly bool _allowConcurrentExecutions;
        private int _runningExecutions;

        protected MvxAsyncCommandBase(bool allowConcurrentExecutions)
        {
            _allowConcurrentExecutions = allowConcurrentExecutions;
        }

        public bool CanExecute(object parameter)
        {
            if (!_allowConcurrentExecutions && Volatile.Read(ref _runningExecutions) > 0)
            {
                return false;
            }
            return CanExecuteImpl(parameter);
        }

        public void Execute(object parameter)
        {
            _ = ExecuteAsyncBase(parameter);
        }

        protected async Task ExecuteAsyncBase(object parameter)
        {
            if (!CanExecute(parameter))
            {
                return;
            }
            Interlocked.Increment(ref _runningExecutions);
            try
            {
                await ExecuteImpl(parameter);
            }
            finally
            {
                Interlocked.Decrement(ref _runningExecutions);
            }
        }

        protected abstract bool CanExecuteImpl(object parameter);

        protected abstract Task ExecuteImpl(object parameter);
    }

    public class MvxAsyncCommand : MvxAsyncCommandBase, IMvxAsyncCommand
    {
        private readonly Func<Task> _execute;
        private readonly Func<bool> _canExecute;

        public MvxAsyncCommand(Func<Task> execute, Func<bool> canExecute = null, bool allowConcurrentExecutions = false)
            : base(allowConcurrentExecutions)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public void Execute()
        {
            Execute(null);
        }

        public Task ExecuteAsync(object parameter = null)
        {
            return ExecuteAsyncBase(parameter);
        }

        protected override bool CanExecuteImpl(object parameter)
        {
            return _canExecute == null || _canExecute();
        }

        protected override Task ExecuteImpl(object parameter)
        {
            return _execute();
        }
    }

    public class MvxAsyncCommand<T> : MvxAsyncCommandBase, IMvxAsyncCommand<T>
    {
        private readonly Func<T, Task> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxAsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null, bool allowConcurrentExecutions = false)
            : base(allowConcurrentExecutions)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public void Execute(T parameter)
        {
            Execute((object)parameter);
        }

        public Task ExecuteAsync(T parameter)
        {
            return ExecuteAsyncBase(parameter);
        }

        protected override bool CanExecuteImpl(object parameter)
        {
            return _canExecute == null || _canExecute(Parameter<T>(parameter));
        }

        protected override Task ExecuteImpl(object parameter)
        {
            return _execute(Parameter<T>(parameter));
        }
    }
}
