// Stand-in for Prism's DelegateCommand (Prism.Commands), which no package registry serves.
using System;
using System.Windows.Input;

namespace Prism.Commands
{
	/// <summary>
	/// An ICommand that runs an action, allowed by an optional can-execute function.
	/// </summary>
	public class DelegateCommand : ICommand
	{
		private readonly Action executeMethod;
		private readonly Func<bool> canExecuteMethod;

		public DelegateCommand(Action executeMethod) : this(executeMethod, () => true)
		{
		}

		public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
		{
			this.executeMethod = executeMethod;
			this.canExecuteMethod = canExecuteMethod;
		}

		public event EventHandler CanExecuteChanged
		{
			add { CommandManager.RequerySuggested += value; }
			remove { CommandManager.RequerySuggested -= value; }
		}

		public void Execute() => this.executeMethod();

		bool ICommand.CanExecute(object parameter) => this.canExecuteMethod();

		void ICommand.Execute(object parameter) => this.Execute();
	}
}
