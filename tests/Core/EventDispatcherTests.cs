using System;
using System.Collections.Generic;
using Common.Utilities;
using GameEvent;
using Xunit;

namespace Tests.Core
{
    [Collection("Engine")]
    public class EventDispatcherTests : GameTest
    {
        [Fact]
        public void ListenersRunInOrderMayRemoveListenersWhileDispatchingAndDieWithTheDispatcher()
        {
            var dispatcher = EventDispatcher.Instance;
            var log = new List<string>();
            Action<LinkingAccountEvent> first = null, second = null, third = null;
            first = e => { log.Add("first"); dispatcher.RemoveListener(first); };
            second = e => { log.Add("second"); dispatcher.RemoveListener(third); };
            third = e => log.Add("third");
            dispatcher.AddListener(first);
            dispatcher.AddListener(second);
            dispatcher.AddListener(third);

            dispatcher.Dispatch(new LinkingAccountEvent());
            Singleton<EventDispatcher>.Instance.Dispatch(new LinkingAccountEvent());

            Assert.Equal(new[] {"first", "second", "second"}, log);
            dispatcher.RemoveListener<ReInitDataEvent>(e => { });
            dispatcher.Dispatch(new ReInitDataEvent());

            // A destroyed dispatcher comes back without its listeners.
            UnityEngine.Object.DestroyImmediate(dispatcher.gameObject);
            EventDispatcherPortal.Dispatch(new LinkingAccountEvent());
            Assert.Equal(3, log.Count);
            Assert.NotNull(EventDispatcher.Instance);
        }
    }
}
