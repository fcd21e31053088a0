/*
 * Contract for receiving events identified by a string key, with sender and arguments.
 */
using System;

namespace Calnevan.Events
{
    public interface IEventListener
    {
        void HandleEvent(object sender, string key, EventArgs args);
    }

}
