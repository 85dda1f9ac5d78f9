/*
 * Offers one lazily created instance whose Enqueue hands actions to a single static controller.
 * That controller starts its worker thread when the type is first initialized.
 */
using ZENDARO.Core.Interfaces.Common.Generic;

namespace ZENDARO.Core.JobQueue
{
    public class JobQueue
    {
        private static readonly JobQueueController JobQueueController = new JobQueueController();

        private static readonly Lazy<JobQueue> _instance = new Lazy<JobQueue>(() => new JobQueue());
        public static JobQueue Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        public void Enqueue(System.Action action)
        {
            JobQueueController.Enqueue(action);
        }
    }
}
