/*
 * Implements IDisposable with an empty Dispose, so disposing an instance has no effect.
 */
using System;

namespace Torritix.MMF.BraveLix.Torritix.MMF.BraveLix.Server.Mocks
{
    public class DisposableMock : IDisposable
    {
        public void Dispose()
        {
           
        }
    }
}
