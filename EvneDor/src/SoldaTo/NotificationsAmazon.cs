/*
 * Reuses NotificationsGoogle's scheduling and cancelling but reports its own Name and turns
 * registration and unregistration into no-ops. It has no constructor, so the base class's
 * protected parameterless constructor runs and leaves the project id list null.
 */
using UnityEngine;

namespace SoldaTo
{
    public class NotificationsAmazon : NotificationsGoogle
    {
        public override string Name { get { return "NotificationsAmazon"; } }

        public override void RegisterForNotifications()
        {
        }

        public override void UnregisterForNotifications()
        {
        }
    }
}
