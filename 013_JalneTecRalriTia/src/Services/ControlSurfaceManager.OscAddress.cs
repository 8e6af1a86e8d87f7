/*
 * Pairs a path string with an argument index as a record struct, and formats the index as a
 * bracketed suffix only when it is nonzero.
 */
using System;
using System.Collections.Generic;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;

namespace JalneTec.RalriTia.Services
{
    public partial class ControlSurfaceManager : IControlSurfaceManager, IAsyncDisposable
    {
        internal readonly record struct OscAddress(string Path, int ArgIndex)
        {
            public override string ToString()
            {
                // Index zero prints the bare path, so ("/a", 0) gives "/a" while ("/a", 2) gives
                // "/a[2]"; negative indexes also get the suffix.
                if (ArgIndex != 0)
                    return $"{Path}[{ArgIndex}]";

                return Path;
            }
        }
    }
}
