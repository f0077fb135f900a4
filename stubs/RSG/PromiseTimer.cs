// Stand-in for RSG Promise (C-Sharp-Promise library): PromiseTimer, promises resolved by the time its owner feeds it.
using System.Collections.Generic;

namespace RSG
{
    public class PromiseTimer
    {
        float now;
        readonly List<KeyValuePair<float, Promise>> waits = new List<KeyValuePair<float, Promise>>();

        public IPromise WaitFor(float seconds)
        {
            var promise = new Promise();
            waits.Add(new KeyValuePair<float, Promise>(now + seconds, promise));
            return promise;
        }

        public void Update(float deltaTime)
        {
            now += deltaTime;
            foreach (var wait in waits.FindAll(w => w.Key <= now))
            {
                waits.Remove(wait);
                wait.Value.Resolve();
            }
        }
    }
}
