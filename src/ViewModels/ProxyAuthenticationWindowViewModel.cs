/*
 * Stores the ScreenManager passed in as a public field; this view model declares no commands or
 * other state.
 */
using Prism.Mvvm;
using DravoTo.Models;

namespace DravoTo.ViewModels
{
    class ProxyAuthenticationWindowViewModel : BindableBase
    {
        public ScreenManager screenManager = null;

        public ProxyAuthenticationWindowViewModel(ScreenManager screenManager)
        {
            this.screenManager = screenManager;
        }
    }
}
