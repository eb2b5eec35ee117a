/*
 * Exposes MaximumWindowEvent as a plain EventHandler with no extra data.
 */
using System;

namespace Api
{
    public interface IMaximumWindowEvent
    {
        event EventHandler MaximumWindowEvent;
    }
}
