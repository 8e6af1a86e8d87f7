/*
 * Abstract base holding a sync address and a list of DMX frames, which starts empty.
 */
using System.Collections.Generic;
using System.Linq;

namespace JalneTec.WelvaLio.Contract;

public abstract class Frame
{
    public Frame()
    {
        this.DmxData = [];
    }

    public int SyncAddress { get; set; }

    public List<DmxDataFrame> DmxData { get; set; }

    /// <summary>
    /// Returns true for an empty list, since All holds vacuously.
    /// </summary>
    public bool IsAllBlack()
    {
        return this.DmxData.All(x => x.IsAllBlack());
    }
}
