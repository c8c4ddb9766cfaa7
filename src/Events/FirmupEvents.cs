/*
 * Internal Prism event carrying an integer completion rate inside an entity object.
 */
using DravoTo.Models;
using Prism.Events;

namespace DravoTo.Events
{
    internal class NortificateFirmupProgressEvent : PubSubEvent<NortificateFirmupProgressEventEntity> { }
    internal class NortificateFirmupProgressEventEntity
    {
        public int CompletedRate;

        /// <summary>
        /// No range check is made; whatever int is passed is stored as given.
        /// </summary>
        public NortificateFirmupProgressEventEntity(int completedRate)
        {
            CompletedRate = completedRate;
        }
    }
}
