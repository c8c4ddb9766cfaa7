/*
 * Internal Prism event whose public entity bundles two enable flags and a WPF Visibility for menu
 * buttons, filled either all at once or left at defaults.
 */
using Prism.Events;
using System.Windows;

namespace DravoTo.Events.EditMenu
{
    internal class ChangeHelpMenuButtonEnabledEvent : PubSubEvent<ChangeHelpMenuButtonEnabledEventEntity> { }
    public class ChangeHelpMenuButtonEnabledEventEntity
    {
        public bool IsRollbackButtonEnabled;
        public bool IsReturnToInitialLabelButtonEnabled;
        /// <summary>
        /// Holds a Visibility, not a bool, despite its name; it defaults to Hidden, so the
        /// parameterless constructor yields both flags false and this hidden.
        /// </summary>
        public Visibility IsNeedToUpgrade = Visibility.Hidden;

        public ChangeHelpMenuButtonEnabledEventEntity() { }

        /// <summary>
        /// Sets every field, replacing the Hidden default with the given value.
        /// </summary>
        public ChangeHelpMenuButtonEnabledEventEntity(bool isRollbackButtonEnabled, bool isReturnToInitialLabelButtonEnabled, Visibility isNeedToUpgrade)
        {
            IsRollbackButtonEnabled = isRollbackButtonEnabled;
            IsReturnToInitialLabelButtonEnabled = isReturnToInitialLabelButtonEnabled;
            IsNeedToUpgrade = isNeedToUpgrade;
        }
    }
}
