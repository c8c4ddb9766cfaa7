/*
 * Holds a logger and an event aggregator, both passed to the constructor, and defines no commands
 * or bindable properties.
 */
using DravoTo.Models;
using Prism.Events;

namespace DravoTo.ViewModels
{
    internal class AssignFnKeyViewModel
	{
        public ILogger logger;
        public IEventAggregator eventAggregator;

		public AssignFnKeyViewModel(ILogger logger, IEventAggregator eventAggregator)
        {
            this.logger = logger;
            this.eventAggregator = eventAggregator;
        }

    }
}
