/*
 * Calls c.Rethink(false) about every 100 ms on a new thread until stop clears isrunning.
 */
using System.Threading;
namespace Logic_Circuit_Designer {
    class Simulate {
        public ControlCircuit c;
        public bool isrunning;
        public void Sim() {
            while (isrunning) {
                lock (this) {
                    c.Rethink(false);
                    // Sleeping inside the lock also blocks other lockers of this object during the
                    // pause.
                    Thread.Sleep(100);
                }
            }
        }
        public void start() {
            isrunning = true;

            Thread t = new Thread(new ThreadStart(Sim));
            t.Start();
        }
        public void stop() {
            isrunning = false;
        }
    }
}
