using System;
using System.Collections.Generic;
using System.Net;

namespace JalneTec.PluginSdk;

/// <summary>A decoded OSC message as received by the listener. Arguments are bool / Int32 / Float32 / String.</summary>
public sealed record OscMessageInfo(string Address, IReadOnlyList<object> Arguments, IPEndPoint Source);
