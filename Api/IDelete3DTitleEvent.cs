/*
 * Exposes Delete3DTitleEvent as a plain EventHandler with no extra data.
 */
using System;

namespace Api
{
    public interface IDelete3DTitleEvent
    {
        event EventHandler Delete3DTitleEvent;
    }
}
