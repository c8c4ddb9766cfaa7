using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace DravoTo.Models
{
    /// <summary>
    /// 選択変更時のコマンド
    /// Runs a view model command when the selection of a tab control or combo box changes. The
    /// selector has already written its bound SelectedIndex back by then, and the command is
    /// skipped while it cannot execute.
    /// </summary>
    public static class SelectionChangedCommand
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(SelectionChangedCommand),
                new PropertyMetadata(null, OnCommandChanged));

        public static ICommand GetCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(CommandProperty);
        }

        public static void SetCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(CommandProperty, value);
        }

        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Selector selector = (Selector)d;
            selector.SelectionChanged -= OnSelectionChanged;
            selector.SelectionChanged += OnSelectionChanged;
        }

        private static void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes of selectors inside this one bubble up to it as well; only its own
            // selection runs the command.
            if (e.OriginalSource != sender)
            {
                return;
            }

            ICommand command = GetCommand((DependencyObject)sender);
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }
    }
}
