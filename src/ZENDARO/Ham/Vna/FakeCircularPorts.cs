/*
 * Hands out port numbers round-robin, 1, 2, 3, 1 and so on. Each call takes the front of a
 * three-entry queue and puts it back at the tail.
 */
using System.Collections.Generic;
using ZENDARO.VnaHam.ManagedDspTypes;

namespace ZENDARO.Ham.Vna
{
   internal class FakeCircularPorts
   {
      private Queue<DspConst.PORT_NUM_TYPE> portQueue;

      public FakeCircularPorts()
      {
         portQueue = new Queue<DspConst.PORT_NUM_TYPE>(3);
         portQueue.Enqueue(DspConst.PORT_NUM_TYPE.PORT_1);
         portQueue.Enqueue(DspConst.PORT_NUM_TYPE.PORT_2);
         portQueue.Enqueue(DspConst.PORT_NUM_TYPE.PORT_3);
      }

      /// <summary>
      /// Each call rotates the queue by one. After three calls the queue is back in its starting
      /// order.
      /// </summary>
      public DspConst.PORT_NUM_TYPE GetNexPort()
      {
         DspConst.PORT_NUM_TYPE port = portQueue.Dequeue();
         portQueue.Enqueue(port);
         return port;
      }
   }
}
