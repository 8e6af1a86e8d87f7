/*
 * Implements ISharedService by returning a fixed greeting string from GetMessage.
 */
using System.Linq;

namespace JalneTec.RalriTia;

public class SharedService : ISharedService
{
    public string GetMessage()
    {
        return "Hello from SharedService!";
    }
}
