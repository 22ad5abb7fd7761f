/*
 * Keeps Current, the park being shown, and changes it in answer to bus messages. A visit enqueues
 * its message and asks the park service for that user's park, and each reply or error dequeues the
 * oldest visit, so replies are matched to visits by order alone. Going home sets Current at once;
 * a coroutine then waits out the message's delay before reopening a window and calling its onDone.
 * InitializeSelf hooks the park call's events, and DeInitializeSelf unhooks them and drops waiting
 * visits.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Quatatia.Park.Messages;
using GalsaNia.Core.Application;
using GalsaNia.Core.Messages;
using GalsaNia.Core.WebServices;
using GalsaNia.Quatatia.Helper;
using UnityEngine;

namespace GalsaNia.Quatatia.Park
{
    /// <summary>
    /// Switches between the user's own park and the parks of other users, and says so with a
    /// ParkSwitchedMessage once Current is the new park.
    /// </summary>
    public class InstanceManager : InitializableService, IInstanceManager
    {
        private readonly ParkService _service;
        private readonly ICoroutineStarter _coroutineStarter;

        /// <summary>
        /// The visits waiting for their park; the server replies in the order of the calls.
        /// </summary>
        private readonly Queue<SwitchToOtherUserParkMessage> _pendingVisits = new Queue<SwitchToOtherUserParkMessage>();

        public InstanceManager(IMessageBus messageBus, ParkService service, ICoroutineStarter coroutineStarter) : base(messageBus)
        {
            _service = service;
            _coroutineStarter = coroutineStarter;
            // Before any switch, the user's own park is current, with no park data.
            Current = new ParkInstance(InstanceType.Main, null);
        }

        public ParkInstance Current { get; private set; }

        protected override void InitializeSelf()
        {
            _service.getPark.OnComplete += GetParkOnComplete;
            _service.getPark.OnError += GetParkOnError;
            AddSubscribtionForCleanup(_bus.Subscribe<SwitchToOtherUserParkMessage>(OnSwitchToOtherUserPark));
            AddSubscribtionForCleanup(_bus.Subscribe<SwitchToOwnParkMessage>(OnSwitchToOwnPark));
            IsInitializedSelf = true;
        }

        protected override void DeInitializeSelf()
        {
            _service.getPark.OnComplete -= GetParkOnComplete;
            _service.getPark.OnError -= GetParkOnError;
            _pendingVisits.Clear();
        }

        private void OnSwitchToOtherUserPark(SwitchToOtherUserParkMessage msg)
        {
            // Enqueued before the call, so the visit is already waiting when its reply or error
            // dequeues it.
            _pendingVisits.Enqueue(msg);
            _service.GetPark(msg.UserId);
        }

        private void GetParkOnComplete(VOPark park)
        {
            // Takes the oldest waiting visit: with visits to A and then B, the first reply goes to
            // A.
            SwitchToOtherUserParkMessage visit = _pendingVisits.Dequeue();
            Current = new ParkInstance(visit.Type, park);
            // Current is set before the message is published, so listeners such as the window
            // manager read the new park; onDone runs last.
            _bus.Publish(new ParkSwitchedMessage(this));
            visit.OnDone();
        }

        /// <summary>
        /// The user stays where they are.
        /// </summary>
        private void GetParkOnError(WebError error)
        {
            // The visit is still dequeued so that the next reply pairs with the next visit, and
            // onDone runs as on success, but Current is left as it was and nothing is published.
            SwitchToOtherUserParkMessage visit = _pendingVisits.Dequeue();
            Debug.LogErrorFormat("[Park] {0}:{1}\nData: {2}", error.code, error.message, error.data);
            visit.OnDone();
        }

        private void OnSwitchToOwnPark(SwitchToOwnParkMessage msg)
        {
            // No server call is needed: Current is replaced at once and ParkSwitchedMessage is
            // published, which makes the window manager close the open windows; the window is
            // reopened only after the delay.
            Current = new ParkInstance(InstanceType.Main, null);
            _bus.Publish(new ParkSwitchedMessage(this));
            _coroutineStarter.StartCoroutine(FinishSwitchToOwnPark(msg));
        }

        private IEnumerator FinishSwitchToOwnPark(SwitchToOwnParkMessage msg)
        {
            // Adds up frame times until Delay seconds have passed; a Delay of 0 or less skips the
            // wait, and 0.5 at 60 frames per second takes about 30 frames.
            for (float waited = 0f; waited < msg.Delay; waited += Time.deltaTime)
            {
                yield return null;
            }

            if (msg.WindowToReopen != null)
            {
                // The window is reopened by its type through the normal Navigate path, as an
                // overlay.
                _bus.Publish(new Navigate(this, msg.WindowToReopen, NavigateAction.Show, WindowMode.ShowOverlay));
            }

            msg.OnDone();
        }
    }
}
