/*
 * Handler with the EventHandler signature, matching IDelete3DTitleEvent's event.
 */
using System;

namespace Api
{
    public interface IDelete3DTitleChanged
    {
        void Delete3DTitleChanged(object sender, System.EventArgs e);
    }
}
