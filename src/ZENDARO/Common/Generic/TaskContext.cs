using System;

namespace ZENDARO.Common.Generic
{
    /// <summary>
    /// A task that a queue or controller registers with the task manager: the operation the
    /// manager's thread runs when the task is signalled, and the priority it is run at.
    /// </summary>
    public class TaskContext
    {
        public TaskPriority Priority { get; set; }

        public Action Operation { get; set; }
    }
}
