/*
 * Empty class: a networks object binds to it with every key ignored.
 */
namespace JalneTec.RalriTia.Models
{
    using Newtonsoft.Json;

    public class Networks
    {
    }
}
