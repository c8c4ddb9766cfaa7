/*
 * Drives a processing overlay from aggregator events. A start event copies its two labels, shows
 * the root grid and requests that the close button be disabled. A stop event hides the grid,
 * clears the progress text and re-enables the close button. Progress events between the two update
 * a percentage string. Subscriptions are made in the constructor and removed in the finalizer.
 */
using DravoTo.Events;
using DravoTo.Models;
using Prism.Events;
using Prism.Mvvm;
using System.Windows;

namespace DravoTo.ViewModels
{
    class ProcessingPageViewModel : BindableBase
    {
        ILogger logger;
        IEventAggregator eventAggregator;

        string detailLabelUp = "";
        string detailLabelBottom = "";
        /// <summary>
        /// Hidden at first, so the overlay appears only once a start event arrives.
        /// </summary>
        Visibility rootGridVisibility = Visibility.Hidden;
        string progressRate = "";

        public ProcessingPageViewModel(ILogger logger, IEventAggregator eventAggregator)
        {
            this.logger = logger;
            this.eventAggregator = eventAggregator;

            Subscribe();
        }

        /// <summary>
        /// Cleanup runs only when the garbage collector finalizes this object, not at a set point
        /// when the page is left.
        /// </summary>
        ~ProcessingPageViewModel()
        {
            Unsubscribe();
        }

        public string DetailLabelUp
        {
            get
            {
                return detailLabelUp;
            }

            set
            {
                this.SetProperty(ref this.detailLabelUp, value);
            }
        }
        public string DetailLabelBottom
        {
            get
            {
                return detailLabelBottom;
            }

            set
            {
                this.SetProperty(ref this.detailLabelBottom, value);
            }
        }
        public Visibility RootGridVisibility
        {
            get
            {
                return rootGridVisibility;
            }

            set
            {
                this.SetProperty(ref this.rootGridVisibility, value);
            }
        }
        public string ProgressRate
        {
            get
            {
                return progressRate;
            }

            set
            {
                this.SetProperty(ref this.progressRate, value);
            }
        }

        private void Subscribe()
        {
            // Start and stop handlers are delivered on the UI thread, since they change bound
            // properties and publish close-button events.
            eventAggregator.GetEvent<StartProcessingEvent>().Subscribe(ProcessingStartEventListener, ThreadOption.UIThread);
            eventAggregator.GetEvent<StopProcessingEvent>().Subscribe(ProcessingEndListener, ThreadOption.UIThread);
            // No thread option is given here, so under Prism's default this handler runs on
            // whichever thread publishes the progress.
            eventAggregator.GetEvent<NortificateFirmupProgressEvent>().Subscribe(NortificateFirmupProgressEventListener);
        }

        private void Unsubscribe()
        {
            eventAggregator.GetEvent<StartProcessingEvent>().Unsubscribe(ProcessingStartEventListener);
            eventAggregator.GetEvent<StopProcessingEvent>().Unsubscribe(ProcessingEndListener);
            eventAggregator.GetEvent<NortificateFirmupProgressEvent>().Unsubscribe(NortificateFirmupProgressEventListener);
        }

        private void ProcessingStartEventListener(StartProcessingEventEntity input)
        {
            this.DetailLabelUp = input.detailLabelUp;
            this.DetailLabelBottom = input.detailLabelBottom;
            this.RootGridVisibility = Visibility.Visible;

            eventAggregator.GetEvent<DisableCloseButtonEvent>().Publish();
        }

        private void ProcessingEndListener()
        {
            this.RootGridVisibility = Visibility.Hidden;
            // Clearing the text here keeps an old percentage from showing when the next start
            // event makes the grid visible, because the start handler does not reset it.
            this.ProgressRate = "";

            eventAggregator.GetEvent<EnableCloseButtonEvent>().Publish();
        }


        private void NortificateFirmupProgressEventListener(NortificateFirmupProgressEventEntity entity)
        {
            // For example, a CompletedRate of 42 becomes the text "42%".
            this.ProgressRate = entity.CompletedRate.ToString() + "%";
        }
    }
}
